/*
 * Carries the id of a bought item; itemId has a private setter used only by the constructor, so
 * handlers see the id the sender passed.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BuyItemSuccessEvent : GameEventArgs
    {
        public static readonly int EventId = typeof(BuyItemSuccessEvent).GetHashCode();
        public int itemId { get; private set; }

        public BuyItemSuccessEvent(int id)
        {
            itemId = id;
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
