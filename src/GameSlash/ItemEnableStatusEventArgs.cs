/*
 * Pairs an item id with an enable flag in public fields; one event describes one item, so changing
 * several items takes several events.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class ItemEnableStatusEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ItemEnableStatusEventArgs).GetHashCode();
        public int ItemID;
        public bool Enable;

        public ItemEnableStatusEventArgs(int itemID, bool enable)
        {
            ItemID = itemID;
            Enable = enable;
        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get { return EventId; }
        }
    }
}
