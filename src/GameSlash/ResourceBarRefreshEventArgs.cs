/*
 * A payload-free event for a resource bar refresh; the args carry no values, so handlers must read
 * current values themselves.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class ResourceBarRefreshEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ResourceBarRefreshEventArgs).GetHashCode();

        public ResourceBarRefreshEventArgs()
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
