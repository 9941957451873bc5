/*
 * Reports an item id and a count in public fields, itemID and count, that handlers can overwrite;
 * ItemID and Count only read those fields, so any change shows through both names.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleItemInvalidEvent : GameEventArgs
    {
        public static readonly int EventId = typeof(BattleItemInvalidEvent).GetHashCode();

        public int itemID;
        public int count;
        public BattleItemInvalidEvent(int itemID, int count)
        {
            this.itemID = itemID;
            this.count = count;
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

        public int Count
        {
            get { return count; }
        }
    }
}
