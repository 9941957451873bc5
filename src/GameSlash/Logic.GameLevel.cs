/*
 * Reads and writes level records in Logic.Data.Levels, and uses the level table to find the
 * highest level id, the current progress phase and that phase's first level.
 */
using System.Linq;
using static GameSlash.GameData;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class GameLevel
        {
            public static int MaxLevelID()
            {
                return GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows().Max((level) => { return level.Id; });
            }

            public static int CurrBattlePhaseID()
            {
                // The progress phase is the highest phase with a passed level. If that phase is
                // fully passed, it moves to the next, capped at the last phase. Example: passes
                // only in phase 2, all passed, last phase 5, gives 3. With no passes the result is
                // 1.
                var passedLevels = Logic.Data.Levels.Values.ToList().FindAll((level) => { return level.HasPass(); });
                if (passedLevels.Count > 0)
                {
                    int phase = passedLevels.ConvertAll((level) => GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(level.id)).Max((drLevel) => { return drLevel.Phase; });
                    if (Logic.GameLevelPhase.HasPassPhase(phase))
                    {
                        return System.Math.Min(phase + 1, GameLevelPhase.MaxPhaseID());
                    }
                    return phase;
                }
                return 1;
            }

            public static int CurrBattleLevelID()
            {
                var levelIDs = Logic.GameLevelPhase.GetPhaseByID(CurrBattlePhaseID());
                return levelIDs[0];
            }

            public static int GetLevelInPhase(int level)
            {
                // LINQ First throws when the id is not in the table.
                return GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows().First((p) => { return p.Id == level; }).Phase;
            }

            /// <summary>
            /// 通过ID获取关卡数据
            /// </summary>
            /// <returns>The level data by I.</returns>
            /// <param name="levelID">Level I.</param>
            public static GameData.Level GetLevelDataByID(int levelID)
            {
                if (!Data.Levels.ContainsKey(levelID))
                {
                    return null;
                }

                return Data.Levels[levelID];
            }

            /// <summary>
            /// 更新关卡数据
            /// </summary>
            /// <param name="levelData">Level data.</param>
            public static void UpdateLevelData(GameData.Level levelData)
            {
                // The indexer adds the record or replaces the one with the same id.
                Data.Levels[levelData.id] = levelData;
            }
        }
    }
}
