/*
 * Carries a level id and an IsRestart flag; the one-argument constructor is the same as passing
 * false, so only the two-argument form can mark a restart.
 */
using GameFramework.Event;

namespace GameSlash
{
    public class BattleReloadEvent : GameEventArgs
    {
        public static int EventId = typeof(BattleReloadEvent).GetHashCode();

        public int LevelID;
        public bool IsRestart;

        public BattleReloadEvent(int levelID)
        {
            LevelID = levelID;
            IsRestart = false;
        }
        public BattleReloadEvent(int levelID, bool isRestart)
        {
            LevelID = levelID;
            IsRestart = isRestart;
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
