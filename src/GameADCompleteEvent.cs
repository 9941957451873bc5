/*
 * Reports the end of an ad: the UI form id passed in, success, its GameAD.ADType, whether it was a
 * video, and an isIgnore flag that defaults to false. All five are public fields.
 */
using GameFramework.Event;
using static GameSlash.Logic;

public class GameADCompleteEvent : GameEventArgs
{
    public static int EventId = typeof(GameADCompleteEvent).GetHashCode();
    public bool isSuccess;
    public GameAD.ADType Type;
    public bool isVideo;
    public bool isIgnore;
    public int UIFormID;

    public GameADCompleteEvent(int formID, bool isSuccess, GameAD.ADType type, bool isVideo, bool isIgnore = false)
    {

        UIFormID = formID;
        this.isSuccess = isSuccess;
        Type = type;
        this.isVideo = isVideo;
        this.isIgnore = isIgnore;
    }

    public override int Id
    {
        get { return EventId; }
    }

    public override void Clear()
    {
    }
}
