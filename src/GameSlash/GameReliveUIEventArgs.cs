/*
 * A payload-free event; handlers match it by its readonly EventId and get no data, so any relive
 * details must come from shared state.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class GameReliveUIEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(GameReliveUIEventArgs).GetHashCode();

        public GameReliveUIEventArgs()
        {
        }

        public override void Clear()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }
    }
}
