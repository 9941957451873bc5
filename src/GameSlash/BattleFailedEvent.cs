using GameFramework.Event;

namespace GameSlash
{
    public class BattleFailedEvent : GameEventArgs
    {
        public enum FailedType
        {
            MaxSlice,
            SliceObject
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
