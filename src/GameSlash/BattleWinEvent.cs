/*
 * A payload-free event: firing it carries nothing beyond its EventId, which is readonly and set
 * from the type's hash code.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleWinEvent : GameEventArgs
    {
        public static readonly int EventId = typeof(BattleWinEvent).GetHashCode();

        public BattleWinEvent()
        {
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
