/*
 * Carries the id of one item in a public ItemID field; the args hold no count or other data, so
 * one event stands for one item id.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleReleaseItemEvent : GameEventArgs
    {
        public static int EventId = typeof(BattleReleaseItemEvent).GetHashCode();

        public int ItemID;

        public BattleReleaseItemEvent(int itemID)
        {
            ItemID = itemID;
        }
            
        public override int Id
        {
            get { return EventId; }
        }
        public override void Clear()
        {
        }
    }
}
