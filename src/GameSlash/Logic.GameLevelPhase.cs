/*
 * Answers phase questions from the level table and Data's level and phase records: which levels a
 * phase holds, whether it is passed, its star sum and its colours. The phase-to-levels map is
 * built on first use and kept for the session.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class GameLevelPhase
        {
            /// <summary>
            /// Filled once on first use and never rebuilt.
            /// </summary>
            private static Dictionary<int, List<int>> _AllPhases = new Dictionary<int, List<int>>();

            public static int MaxPhaseID()
            {
                return GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows().Max((phase) => { return phase.Id; });
            }

            public static bool IsNewPhase(int phaseID)
            {
                // A phase is new when Data.LevelPhases has no record for it yet.
                return !Data.LevelPhases.ContainsKey(phaseID);
            }

            public static Color CurrBattleBKColor()
            {
                return GetPhaseBKColor(Logic.GameLevel.CurrBattlePhaseID());
            }

            public static Color CurrentButtonBKColor()
            {
                return GetButtonBKColor(Logic.GameLevel.CurrBattlePhaseID());
            }

            public static Color GetPhaseBKColor(int phase)
            {
                var colorData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(phase);
                return colorData.BackMainShapeColor;
            }

            public static Color GetButtonBKColor(int phase)
            {
                var colorData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(phase);
                return colorData.BackButtonColor;
            }

            public static List<int> GetPhaseByID(int phaseID)
            {
                if (_AllPhases.Count == 0)
                {
                    // Groups level ids by phase in table row order. Index 0 is the phase's first
                    // row, which Battle and GameLevel treat as its first level, and the last index
                    // is its last.
                    _AllPhases =
                        GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows().GroupBy((level) => { return level.Phase; }).ToDictionary((group) => { return group.Key; },
                            (group) => { return group.Select((level) => { return level.Id; }).ToList(); });
                }

                // A phase id with no levels throws KeyNotFoundException.
                return _AllPhases[phaseID];
            }

            public static bool HasPassPhase(int phaseID)
            {
                var levelIds = GetPhaseByID(phaseID);
                var passedLevelIds = levelIds.FindAll((id) =>
                {
                    var data = Logic.GameLevel.GetLevelDataByID(id);
                    return data == null ? false : data.HasPass();
                });

                // Every level needs a record for which HasPass is true; a missing record counts as
                // not passed.
                return passedLevelIds.Count == levelIds.Count;
            }

            public static GameData.LevelPhase GetPhaseDataByID(int phaseID)
            {
                if (!Data.LevelPhases.ContainsKey(phaseID))
                {
                    return null;
                }

                return Data.LevelPhases[phaseID];
            }

            public static int GetPhaseStarNum(int phaseID)
            {
                var levelIds = GetPhaseByID(phaseID);
                var playedLevels = levelIds.ConvertAll((id) => Logic.GameLevel.GetLevelDataByID(id)).FindAll((level) => { return level != null; });
                if (playedLevels.Count == 0)
                {
                    return 0;
                }

                // Sums the best stars of played levels; unplayed levels would add nothing.
                return playedLevels.Sum((level) => { return level.maxStarCount; });
            }

            /// <summary>
            /// ·更新关卡主题数据
            /// </summary>
            /// <param name="levelPhase">Level phase.</param>
            public static void UpdateLevelPhaseData(GameData.LevelPhase levelPhase)
            {
                // Adds the record or replaces the one with the same id.
                Data.LevelPhases[levelPhase.id] = levelPhase;
            }
        }
    }
}
