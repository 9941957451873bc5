/*
 * Wraps a GameToViewInfo; viewInfo has a public setter, so a handler can swap the info that later
 * handlers of the same instance read.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class GameToViewEvent : GameEventArgs
    {
        public static readonly int EventId = typeof(GameToViewEvent).GetHashCode();
        public GameToViewEvent(GameToViewInfo userData)
        {
            viewInfo = userData;
        }
        public GameToViewInfo viewInfo { get; set; }

        public override int Id
        {
            get { return EventId; }
        }
        public override void Clear()
        {
        }

    }
}
