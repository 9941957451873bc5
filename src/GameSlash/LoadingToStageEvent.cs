/*
 * Carries an optional level id; the field initializer runs before the constructor body, and
 * omitting the argument also passes -1, so a missing level reads -1.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class LoadingToStageEvent : GameEventArgs
    {
        public static int EventId = typeof(LoadingToStageEvent).GetHashCode();

        public LoadingToStageEvent(int levelID = -1)
        {
            LevelID = levelID;
        }

        public int LevelID = -1;

        public override int Id
        {
            get { return EventId; }
        }
        
        public override void Clear()
        {
        }
    }
}
