// The battle screen names this event's failure type BattleFailedType.
global using BattleFailedType = GameSlash.BattleFailedEvent.FailedType;
using GameFramework.Event;

namespace GameSlash
{
    public class BattleFailedEvent : GameEventArgs
    {
        public enum FailedType
        {
            MaxSlice,
            SliceObject,
            // Out of slices, as the failure forms name it.
            Timing = MaxSlice,
            Overtime = MaxSlice
        }
        public static int EventId = typeof(BattleFailedEvent).GetHashCode();

        public FailedType Type;

        /// <summary>
        /// Type says whether the loss came from running out of slices or slicing a forbidden
        /// object.
        /// </summary>
        public BattleFailedEvent(FailedType type)
        {
            Type = type;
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
