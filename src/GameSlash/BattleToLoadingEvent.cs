/*
 * Carries one LoadingType value in a public Type field; the args hold nothing else, so a handler's
 * branch can rest on Type alone.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleToLoadingEvent : GameEventArgs
    {
        public static int EventId = typeof(BattleToLoadingEvent).GetHashCode();

        public LoadingType Type;

        public BattleToLoadingEvent(LoadingType type)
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
