/*
 * A payload-free event; handlers learn only that it fired, through its EventId.
 */
using GameFramework.Event;

public class TutorialDoneEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(TutorialDoneEventArgs).GetHashCode();

    public TutorialDoneEventArgs()
    {
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
