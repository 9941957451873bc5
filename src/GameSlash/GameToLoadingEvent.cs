/*
 * Carries a level id; building the args also sets the static GameCommon.EnterBattleMethod.
 */
using GameFramework.Event;
using static GameSlash.Logic;

namespace GameSlash
{
    public class GameToLoadingEvent : GameEventArgs
    {
        public static int EventId = typeof(GameToLoadingEvent).GetHashCode();

        public GameToLoadingEvent(int levelId, bool stageEnter = false)
        {
            LevelID = levelId;
            // Set at construction, not when fired: stageEnter true gives FromStage, the default
            // false gives FromLevelBoard, and the last event built wins.
            GameCommon.EnterBattleMethod = stageEnter ? GameCommon.EnterMethod.FromStage : GameCommon.EnterMethod.FromLevelBoard;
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
