/*
 * Carries a level id, settable only through the constructor, to handlers of the move from loading
 * into battle; EventId is static but not readonly.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class LoadingToBattleEvent : GameEventArgs
    {
        public static int EventId = typeof(LoadingToBattleEvent).GetHashCode();

        public LoadingToBattleEvent(int levelId)
        {
            LevelID = levelId;
        }

        public int LevelID { get; private set; }

        public override int Id
        {
            get { return EventId; }
        }
        
        public override void Clear()
        {
        }
    }
}
