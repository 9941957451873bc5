/// <summary>
/// Names of the player actions a tutorial step waits for: the step's "event" param and the
/// operation of TutorialEventArgs.
/// </summary>
public static class TutorialOperation
{
    public const string SLASH = "SLASH";
    public const string CLICK = "CLICK";
    public const string CLICKFULLMASK = "CLICKFULLMASK";
    public const string CLICKDROPITEM = "CLICKDROPITEM";
    public const string SHOWITEM = "SHOWITEM";
    public const string LEVELCOMPLETE = "LEVELCOMPLETE";
    public const string GAMESTATE = "GAMESTATE";
    public const string DARTREMOVEMOVE = "DARTREMOVEMOVE";
    public const string DELAYTIME = "DELAYTIME";
    public const string INPUTSTATE = "INPUTSTATE";
    public const string NORMAL = "NORMAL";
    public const string HIDEMASK = "HIDEMASK";
}
