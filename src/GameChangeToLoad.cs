/*
 * Carries a GameSlash.DRLevels row, settable only in the constructor, to whoever handles the
 * switch to loading.
 */
using GameFramework.Event;
using GameFramework;

public class GameChangeToLoad : GameEventArgs
{
    public static readonly int EventId = typeof(GameChangeToLoad).GetHashCode();

    public GameChangeToLoad(GameSlash.DRLevels level)
    {
        Level = level;
    }

    public GameSlash.DRLevels Level { get; private set; }
    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
