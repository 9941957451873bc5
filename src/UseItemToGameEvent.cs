/*
 * Carries an item id in a public itemID field; ItemID only reads that field, so writes to itemID
 * show through it.
 */
using GameFramework.Event;

public class UseItemToGameEvent : GameEventArgs
{
    public static readonly int EventId = typeof(UseItemToGameEvent).GetHashCode();

    public int itemID;
    public UseItemToGameEvent(int itemID)
    {
        this.itemID = itemID;
    }

    public override void Clear()
    {
    }

    public override int Id
    {
        get { return EventId; }
    }

    public int ItemID
    {
        get { return itemID; }
    }
}
