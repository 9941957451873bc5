/*
 * Carries a level id, named levelId and settable only in the constructor, to handlers of the
 * switch to the main screen.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class GameChangeToMain : GameEventArgs
    {
        public static readonly int EventId = typeof(GameChangeToMain).GetHashCode();

        public int levelId { get; private set; }

        public GameChangeToMain(int levelid)
        {
            levelId = levelid;
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {
        }
    }
}
