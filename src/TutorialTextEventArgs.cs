/*
 * Carries a TutorialInfo with a show-or-hide flag; both are private and read through Info and
 * IsShow, so neither changes after construction.
 */
using GameFramework.Event;

public class TutorialTextEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(TutorialTextEventArgs).GetHashCode();

    private bool isShow;

    public TutorialTextEventArgs(bool isShow, TutorialInfo Info)
    {
        _Info = Info;
        this.isShow = isShow;
    }
    private TutorialInfo _Info;

    public TutorialInfo Info
    {
        get { return _Info; }
    }

    public bool IsShow()
    {
        return isShow;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
