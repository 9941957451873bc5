/*
 * Carries a TutorialInfo in a private field exposed read-only through Info, so the reference
 * cannot be swapped after the event is built.
 */
using GameFramework.Event;

public class TutorialCreateEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(TutorialCreateEventArgs).GetHashCode();

    public TutorialCreateEventArgs(TutorialInfo Info)
    {
        _Info = Info;
    }
    private TutorialInfo _Info;

    public TutorialInfo Info
    {
        get { return _Info; }
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
