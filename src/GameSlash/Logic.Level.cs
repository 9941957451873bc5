/*
 * Groups the level table by phase on first use and answers phase and level questions: star limits,
 * first and last level ids, unlock and progress state, and status strings. Level records and phase
 * stars live in Logic.Common, and many methods here pass straight through to it. ComparerLevelData
 * merges a battle's result into the old record, keeping the better value of each field.
 */
using Entitas;
using GameFramework.DataTable;
using UnityEngine;
using System.Collections.Generic;
using static GameSlash.GameData;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Level
        {
            /// <summary>
            /// Set by InitLevels, which runs only on the first GetAllLevels or GetPhaseIds call.
            /// Before that, Levels is null and LevelCounts is 0.
            /// </summary>
            public static List<DRLevels> Levels { get; private set; }

            public static int LevelCounts { get; private set; }



            private static Dictionary<int, List<DRLevels>> phaseLevels;
            private static Dictionary<int, bool> phaseUnlockDict;
            /// <summary>
            /// Phase ids in the order their first level appears in the table.
            /// </summary>
            private static List<int> phaseIds;

            private static void InitLevels()
            {
                phaseLevels = new Dictionary<int, List<DRLevels>>();
                phaseUnlockDict = new Dictionary<int, bool>();
                int allStar = Logic.Common.GetAllLevelStars();
                phaseIds = new List<int>();
                var levels = GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows();
                Levels = new List<DRLevels>();
                LevelCounts = levels.Length;
                for (int i = 0; i < levels.Length; i++)
                {
                    var drLevel = levels[i];
                    // A phase's list is created on its first level, so every list holds at least
                    // one entry.
                    if (!phaseLevels.ContainsKey(drLevel.Phase))
                    {
                        phaseLevels[drLevel.Phase] = new List<DRLevels>();
                        phaseIds.Add(drLevel.Phase);
                    }

                    Levels.Add(drLevel);
                    phaseLevels[drLevel.Phase].Add(drLevel);
                }
            }

            public static Dictionary<int, List<DRLevels>> GetAllLevels()
            {
                if (phaseLevels == null)
                {
                    InitLevels();
                }

                return phaseLevels;
            }

            public static List<DRLevels> GetPhaseLevels(int phase)
            {
                return GetAllLevels()[phase];
            }

            public static List<int> GetPhaseIds()
            {
                if (phaseIds == null)
                {
                    InitLevels();
                }

                return phaseIds;
            }

            /// <summary>
            /// 获取章节最大星数量
            /// </summary>
            /// <returns></returns>
            public static int GetMaxPhaseStars(int phase)
            {
                var phaseLevels = GetPhaseLevels(phase);

                int maxStars = 0;
                for (int i = 0; i < phaseLevels.Count; i++)
                {
                    // Counts StarPoint entries, not stars earned: three levels with two entries
                    // each give 6.
                    maxStars += phaseLevels[i].StarPoint.Length;
                }

                return maxStars;
            }

            public static int GetPhaseMinLevel(int phase)
            {
                // These read through GetPhaseLevels, which loads the levels on first use.
                var levels = GetPhaseLevels(phase);
                // Starts from the first entry; every phase list holds at least one level.
                int minId = levels[0].Id;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (minId > levels[i].Id)
                    {
                        minId = levels[i].Id;
                    }
                }
                return minId;
            }

            public static int GetPhaseMaxLevel(int phase)
            {
                var levels = GetPhaseLevels(phase);
                int maxId = levels[0].Id;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (maxId < levels[i].Id)
                    {
                        maxId = levels[i].Id;
                    }
                }
                return maxId;
            }

            public static LevelData ComparerLevelData(LevelData oldData, LevelData newData)
            {
                // Returns null when either record is null or the ids differ, and the caller gets
                // that null back.
                if (oldData == null || newData == null || oldData.id != newData.id)
                {
                    return null;
                }

                // Each field keeps the better value: lower time and slash count; higher stars,
                // score, percent and coin count. Old stars 2 and new 3 gives 3. The old object is
                // changed and returned.
                if (oldData.bestTime > newData.bestTime)
                {
                    oldData.bestTime = newData.bestTime;
                }

                if (oldData.maxStars < newData.maxStars)
                {
                    oldData.maxStars = newData.maxStars;
                }

                if (oldData.maxScore < newData.maxScore)
                {
                    oldData.maxScore = newData.maxScore;
                }

                if (oldData.maxSlashPercent < newData.maxSlashPercent)
                {
                    oldData.maxSlashPercent = newData.maxSlashPercent;
                }

                if (oldData.minSlashNum > newData.minSlashNum)
                {
                    oldData.minSlashNum = newData.minSlashNum;
                }

                if (oldData.dropdownCoinCount < newData.dropdownCoinCount)
                {
                    oldData.dropdownCoinCount = newData.dropdownCoinCount;
                }

                return oldData;
            }

            /// <summary>
            /// 保存新的关卡数据
            /// </summary>
            /// <param name="data"></param>
            public static void saveNewLevel(LevelData data)
            {
                Logic.Common.UpdateLevelData(data);
            }

            public static LevelData GetLevelData(int id)
            {
                return Logic.Common.GetLevelData(id);
            }

            public static int GetLevelDataStar(int id)
            {
                var data = GetLevelData(id);
                if (data == null)
                {
                    return 0;
                }
                return data.maxStars;
            }

            public static int GetLevelPhase(int id)
            {
                var dataLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                return dataLevel.Phase;
            }

            public static PhaseStateEnum GetPhaseState(int phase)
            {
                // A passed phase reports Pass first. An unlocked phase is compared with the phase
                // of the next level to play, MaxLevelId + 1, or MaxLevelId when no row has that
                // id. The same phase gives Battle, a later phase gives Level, and an earlier or
                // locked phase gives Stars.
                if (Logic.Common.IsPassPhase(phase))
                {
                    return PhaseStateEnum.Pass;
                }
                else if (IsUnlockPhase(phase))
                {
                    var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Logic.Common.MaxLevelId + 1);
                    if (levelData == null)
                    {
                        levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(Logic.Common.MaxLevelId);
                    }
                    if (levelData.Phase == phase)
                    {
                        return PhaseStateEnum.Battle;
                    }
                    else if (levelData.Phase < phase)
                    {
                        return PhaseStateEnum.Level;
                    }
                }

                return PhaseStateEnum.Stars;
            }

            /// <summary>
            /// 查看关卡是否已解锁
            /// </summary>
            /// <param name="levelId"></param>
            /// <returns></returns>
            public static bool IsUnlockLevel(int levelId)
            {
                var dataLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelId);
                if (dataLevel != null)
                {
                    var phaseUnlock = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(dataLevel.Phase);
                    // Compares the phase's star requirement with the stored star total rather than
                    // the saved unlock flag. An id not in the table counts as locked.
                    if (phaseUnlock.Stars <= Logic.Level.GetAllLevelStars())
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// 查看主题是否已解锁
            /// </summary>
            /// <param name="phase"></param>
            /// <returns></returns>
            public static bool IsUnlockPhase(int phase)
            {
                return Logic.Common.IsUnlockPhase(phase);
            }

            /// <summary>
            /// id 是否是这一主题的最后一关
            /// </summary>
            public static bool IsFinalStageLevel(int id)
            {
                var dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                // True for the highest id in the level's phase.
                int finnalId = Logic.Level.GetPhaseMaxLevel(dr.Phase);
                return finnalId == id;
            }

            /// <summary>
            /// 使用钻石，直接解锁获得主题告不足的星星数。
            /// </summary>
            /// <param name="phase">Phase.</param>
            public static void MoneyUnlockPhase(int phase)
            {
                Logic.Common.UnLockPhaseWithMoney(phase);
            }

            /// <summary>
            /// 获取当前通关的最高关卡
            /// </summary>
            public static int GetMaxId()
            {
                return Logic.Common.MaxLevelId;
            }

            /// <summary>
            /// 过关，增加主题星星
            /// </summary>
            public static void AddPhaseStars(int phase, int star)
            {
                // A missing phase entry is created with default values first.
                if (!Logic.Common.LevelPhase.phaseData.ContainsKey(phase))
                {
                    Logic.Common.LevelPhase.phaseData.Add(phase, new PhaseSaveData());
                }

                // Adds to the stored stars rather than setting them, so pass only the gain, as
                // Statistics does with new minus old stars.
                Logic.Common.LevelPhase.phaseData[phase].Stars += star;
            }

            /// <summary>
            /// 获取主题现有星星数量
            /// </summary>
            /// <param name="phase">Phase.</param>
            public static int GetPhaseStar(int phase)
            {
                return Logic.Common.GetPhaseStars(phase);
            }

            public static int GetAllLevelStars()
            {
                return Logic.Common.GetAllLevelStars();
            }

            public static bool IsRewardPhase(int phase)
            {
                return Logic.Common.IsRewardPhase(phase);
            }

            public static void RewardPhase(int phase)
            {
                Logic.Common.RewardPhase(phase);
            }

            public static int GetlevelIndex(int id)
            {
                var dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                // Zero-based position in the phase's table-order list, or -1 when absent.
                var lv = GetPhaseLevels(dr.Phase);
                for (int i = 0; i < lv.Count; i++)
                {
                    if (lv[i].Id == id)
                    {
                        return i;
                    }
                }
                return -1;
            }

            public static string GetStagestatus(int id)
            {
                string status = string.Empty;
                var dr = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(id);
                int stars = Logic.Common.GetPhaseStars(dr.Phase);
                int maxStars = GetMaxPhaseStars(dr.Phase);
                // "unpass" until every level has a star, then "unreward" below the phase maximum
                // and "reward" at it. With a maximum of 6 and 5 stored, the result is "unreward".
                if (!Logic.Common.IsPassPhase(dr.Phase))
                {
                    status = "unpass";
                }
                else if (stars < maxStars)
                {
                    status = "unreward";
                }
                else if (stars >= maxStars)
                {
                    status = "reward";
                }

                return status;
            }

            public static void SaveLevel()
            {
                // Needs Common.CurrentLevel, since the save reads its id.
                Logic.Common.SaveLevel();
            }
        }
    }
}
