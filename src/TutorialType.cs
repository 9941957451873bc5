/// <summary>
/// What a tutorial step shows or does.
/// </summary>
public enum TutorialType
{
    NONE,
    HAND,
    REDLINE,
    UIMASK,
    UIFULLMASK,
    SHOWBUYITEM,
    DELAYTIME,
    PAUSE,
    RESUME,
    DARTREMOVEMOVE,
    PAUSEINPUT,
    RESUMEINPUT,
    DISENABLESKILL,
    ENABLESKILL,
    DROPITEM
}
