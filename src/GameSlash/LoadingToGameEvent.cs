/*
 * A payload-free event; handlers get only the EventId match, which is taken from the type's hash
 * code.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class LoadingToGameEvent : GameEventArgs
    {
        public static int EventId = typeof(LoadingToGameEvent).GetHashCode();

        public LoadingToGameEvent()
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
