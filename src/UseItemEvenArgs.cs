/*
 * Carries a DRItems row in a public Item field, so a handler can read or replace the whole row.
 */
using GameFramework.Event;

public class UseItemEvenArgs : GameEventArgs
{
    public static readonly int EventId = typeof(UseItemEvenArgs).GetHashCode();

    public UseItemEvenArgs(GameSlash.DRItems item)
    {
        Item = item;
    }
    public GameSlash.DRItems Item;

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }
}
