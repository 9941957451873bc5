/*
 * A payload-free event matched by EventId, which is static but not readonly and comes from the
 * type's hash code.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleCompleteEvent : GameEventArgs
    {
        public static int EventId = typeof(BattleCompleteEvent).GetHashCode();
        
        public override int Id
        {
            get { return EventId; }
        }

        public override void Clear()
        {
        }
    }
}
