/*
 * Holds the player's gold, highest unlocked level, per-level records and per-phase star and unlock
 * data in static properties. InitPlayer loads them from SaveData and the Save methods write them
 * back. Level XML data from InitXmlData is indexed by level id, with missing background colours
 * filled from the phase table. Phase unlocks follow total stars: each SavePhaseData first opens
 * phases whose star requirement is met, then stores the phase data. Most members need InitPlayer
 * first, because before it LevelPhase and LevelDataDict are null.
 */
using System.Collections.Generic;
using GameSlash.Utility;
using UnityEngine;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Common
        {
            /// <summary>
            /// 现有金币数量。
            /// </summary>
            public static int Gold { get; private set; }

            /// <summary>
            /// 已解锁最大关卡ID。
            /// </summary>
            public static int MaxLevelId { get; private set; }

            /// <summary>
            /// Set only by EnterBattle and ExitBattle.
            /// </summary>
            public static bool IsInBattle = false;

            public static LevelPhaseSaveData LevelPhase { get; private set; }

            public static LevelData CurrentLevel { get; private set; }

            public static ParamData Param { get; private set; }

            public static LevelSaveData LevelDataDict { get; private set; }

            /// <summary>
            /// Written by ChangeGameMusic; true while the chosen level shares the current level's
            /// phase.
            /// </summary>
            private static bool IsSameStage = false;

            /// <summary>
            /// Filled by InitXmlData; GetLevelXmlData indexes it directly.
            /// </summary>
            private static Dictionary<int, GameBattleXmlData.GameLevelXmlData> LevelXmlDataDict = new Dictionary<int, GameBattleXmlData.GameLevelXmlData>();

            public static void InitPlayer()
            {
                InitParam();
                InitLevel();
            }

            public static void EnterBattle()
            {
                IsInBattle = true;
            }

            public static void ExitBattle()
            {
                IsInBattle = false;
            }

            public static void InitXmlData(List<GameBattleXmlData.GameLevelXmlData> levelXmlDatas)
            {
                LevelXmlDataDict.Clear();
                for (int i = 0; i < levelXmlDatas.Count; i++)
                {
                    // A clear top colour means the XML gave no colours, so all three are taken
                    // from the level's phase row. A level id missing from the level table is
                    // skipped and never indexed.
                    if (levelXmlDatas[i].levelColorData.BackgroundTopColor == Color.clear)
                    {
                        var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(levelXmlDatas[i].LevelId);
                        if (levelData == null)
                        {
                            continue;
                        }
                        var phaseData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(levelData.Phase);
                        levelXmlDatas[i]
                            .levelColorData = new GameBattleXmlData.GameLevelColorXmlData(phaseData.BackTopColor, phaseData.BackBottomColor, phaseData.BackMainShapeColor);
                    }
                    // Uses Dictionary.Add, so a duplicate LevelId in the list throws. The
                    // dictionary was cleared first, so calling again with the same list is
                    // allowed.
                    LevelXmlDataDict.Add(levelXmlDatas[i].LevelId, levelXmlDatas[i]);
                }
            }

            public static GameBattleXmlData.GameLevelXmlData GetLevelXmlData(int levelId)
            {
                // A level that was not indexed throws KeyNotFoundException instead of returning
                // null.
                return LevelXmlDataDict[levelId];
            }

            private static void InitParam()
            {
                // With no saved gold, the starting amount is the "Coin" param. That value is not
                // saved until UpdateGold or SaveGold runs.
                if (SaveData.instance.KeyExists(Constant.SaveData.Gold))
                {
                    Gold = SaveData.instance.Load<int>(Constant.SaveData.Gold);
                }
                else
                {
                    Gold = DRParam.GetIntParam("Coin");
                }
            }

            public static bool UpdateGold(int gold)
            {
                // A change that would go below zero is refused with no event or save: Gold 10 with
                // -15 returns false and Gold stays 10. Spending the whole balance, 10 with -10, is
                // allowed.
                if (Common.Gold + gold < 0)
                {
                    return false;
                }
                else
                {
                    Common.Gold += gold;
                    // The event's sender is the change amount, not the new total.
                    GameEntry.Event.Fire(gold, new ResourceBarRefreshEventArgs());
                }

                // Every accepted call, including a change of 0, updates the coin user property and
                // saves.
                GameEntry.Sdk.SetUserProperty("coin", Gold.ToString());
                SaveGold();
                return true;
            }

            public static void SaveGold()
            {
                SaveData.instance.Save<int>(Constant.SaveData.Gold, Gold);
            }

            private static void InitLevel()
            {
                // With a save present, phase data loads as saved. Otherwise unlocks come from
                // stars, but the new dictionary is still empty when GetAllLevelStars runs, so
                // allStar is 0 and only phases needing 0 stars open.
                if (SaveData.instance.KeyExists(Constant.SaveData.NewLevelPhase))
                {
                    LevelPhase = SaveData.instance.Load<LevelPhaseSaveData>(Constant.SaveData.NewLevelPhase);
                }
                else
                {
                    LevelPhase = new LevelPhaseSaveData();
                    LevelPhase.phaseData = new Dictionary<int, PhaseSaveData>();
                    int allStar = Logic.Common.GetAllLevelStars();
                    // 用当前星星数量，初始化解锁的关卡
                    var phaseData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows();
                    for (int i = 0; i < phaseData.Length; i++)
                    {
                        if (phaseData[i].Stars <= allStar)
                        {
                            var unlockData = new PhaseSaveData { IsUnlock = true };
                            LevelPhase.phaseData.Add(phaseData[i].Id, unlockData);
                        }
                    }
                }

                // Without the combined save, each level's own key (Constant.SaveData.LevelData
                // formatted with its id) is read into a new LevelSaveData. The result is not saved
                // back here.
                if (SaveData.instance.KeyExists(Constant.SaveData.NewLevelData))
                {
                    LevelDataDict = SaveData.instance.Load<LevelSaveData>(Constant.SaveData.NewLevelData);
                }
                else
                {
                    LevelDataDict = new LevelSaveData();
                    var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetAllDataRows();
                    for (int i = 0; i < levelData.Length; i++)
                    {
                        string key = string.Format(Constant.SaveData.LevelData, levelData[i].Id);
                        if (SaveData.instance.KeyExists(key))
                        {
                            LevelDataDict.LevelDatas.Add(levelData[i].Id, SaveData.instance.Load<LevelData>(key));
                        }
                    }
                }

                InitMaxLevelId();
            }

            private static void InitMaxLevelId()
            {
                // 0 when nothing was saved.
                MaxLevelId = SaveData.instance.Load<int>(Constant.SaveData.ParamMaxLevelID, 0);
            }

            public static void RefreshCurrentLevel(int id)
            {
                // An unknown id gets a fresh record that is not added to LevelDataDict until
                // UpdateLevelData.
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    CurrentLevel = LevelDataDict.LevelDatas[id];
                }
                else
                {
                    CurrentLevel = new LevelData();
                    CurrentLevel.id = id;
                }
            }

            public static LevelData GetLevelData(int id)
            {
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    return LevelDataDict.LevelDatas[id];
                }
                return null;
            }

            public static int GetMinLevelNotFullStar()
            {
                // Scans levels in table order and skips unplayed ones. It returns the first played
                // level below 3 stars, or 0 if none. Example: levels 1 and 2 have 3 stars and
                // level 3 has 2, so the result is 3.
                for (int i = 0; i < Logic.Level.LevelCounts; i++)
                {
                    var levelData = Logic.Common.GetLevelData(Level.Levels[i].Id);
                    if (levelData != null && levelData.maxStars < 3)
                    {
                        return levelData.id;
                    }
                }

                return 0;
            }

            public static void UpdateMaxLevelId(int id)
            {
                // Only raises the value: a lower id leaves it. Nothing is saved until
                // SaveMaxLevelId.
                if (id > MaxLevelId)
                {
                    MaxLevelId = id;
                }
            }


            public static void UpdateLevelData(LevelData data)
            {
                CurrentLevel = data;
                // Makes the record current and stores it by id, adding or replacing.
                if (!LevelDataDict.LevelDatas.ContainsKey(CurrentLevel.id))
                {
                    LevelDataDict.LevelDatas.Add(CurrentLevel.id, CurrentLevel);
                }
                else
                {
                    LevelDataDict.LevelDatas[data.id] = CurrentLevel;
                }
            }

            public static void ClearCurrentLevel()
            {
                CurrentLevel = null;
            }

            public static bool HasPhaseReward()
            {
                // True as soon as any unlocked, unrewarded phase has reached its maximum from
                // Level.GetMaxPhaseStars. With a maximum of 6, a phase at 6 stars counts.
                foreach (var phase in LevelPhase.phaseData)
                {
                    if (phase.Value.IsUnlock && !phase.Value.IsReward)
                    {
                        int stars = GetPhaseStars(phase.Key);
                        int maxStar = Logic.Level.GetMaxPhaseStars(phase.Key);
                        if (stars >= maxStar)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            public static bool CanRewardPhase(int phase)
            {
                var phaseData = LevelPhase.phaseData[phase];
                int maxStar = Logic.Level.GetMaxPhaseStars(phase);
                int stars = GetPhaseStars(phase);
                // True when stars reach the phase maximum and the reward has not been taken. A
                // null entry also gives true.
                if (phaseData == null || (stars >= maxStar && !phaseData.IsReward))
                {
                    return true;
                }

                return false;
            }

            public static bool IsPassPhase(int phase)
            {
                var levels = Logic.Level.GetPhaseLevels(phase);
                for (int j = 0; j < levels.Count; j++)
                {
                    // A phase counts as passed only when every level has a record with at least
                    // one star. One level without a record fails it.
                    if (!LevelDataDict.LevelDatas.ContainsKey(levels[j].Id))
                    {
                        return false;
                    }
                    var data = LevelDataDict.LevelDatas[levels[j].Id];
                    if (data == null || data.maxStars < 1)
                    {
                        return false;
                    }
                }

                return true;
            }

            public static void SaveLevelData()
            {
                SaveData.instance.Save(Constant.SaveData.NewLevelData, LevelDataDict);
            }

            public static void SaveMaxLevelId()
            {
                SaveData.instance.Save(Constant.SaveData.ParamMaxLevelID, MaxLevelId);
            }

            public static int GetPhaseStars(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].Stars;
                }
                return 0;
            }

            public static bool IsUnlockPhase(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].IsUnlock;
                }
                return false;
            }

            public static bool IsRewardPhase(int phase)
            {
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    return LevelPhase.phaseData[phase].IsReward;
                }
                return false;
            }

            public static bool IsFirstBattleLevel(int id)
            {
                if (LevelDataDict.LevelDatas.ContainsKey(id))
                {
                    var data = LevelDataDict.LevelDatas[id];
                    // A record with maxScore 0 still counts as a first battle.
                    if (data.maxScore > 0)
                    {
                        return false;
                    }
                }

                return true;
            }

            public static void RewardPhase(int phase)
            {
                // Needs an existing phase entry. The save that follows also runs the star unlock
                // pass.
                LevelPhase.phaseData[phase].IsReward = true;
                SavePhaseData();
            }

            /// <summary>
            /// Sums the stored per-phase Stars, which AddPhaseStars raises. It does not recount
            /// from level records.
            /// </summary>
            public static int GetAllLevelStars()
            {
                int sum = 0;
                foreach (var phase in LevelPhase.phaseData.Keys)
                {
                    sum += LevelPhase.phaseData[phase].Stars;
                }

                return sum;
            }

            public static void UnLockPhaseWithMoney(int phase)
            {
                // Creates the entry when it is missing, so a phase never played can be opened this
                // way.
                if (LevelPhase.phaseData.ContainsKey(phase))
                {
                    LevelPhase.phaseData[phase].IsUnlock = true;
                }
                else
                {
                    var data = new PhaseSaveData { IsUnlock = true };
                    LevelPhase.phaseData.Add(phase, data);
                }

                SavePhaseData();
            }

            private static void UnlockPhaseWithStars()
            {
                // Runs only when a level is current; otherwise SavePhaseData stores the data
                // unchanged. Every phase row is checked, and any with Stars ≤ the total is opened.
                // Nothing here closes a phase.
                if (CurrentLevel != null)
                {
                    var levelData = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                    var phaseUnlockData = GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetAllDataRows();

                    int nextPhase = levelData.Phase + 1;
                    for (int i = 0; i < phaseUnlockData.Length; i++)
                    {
                        if (LevelPhase.phaseData.ContainsKey(phaseUnlockData[i].Id))
                        {
                            var phaseData = LevelPhase.phaseData[phaseUnlockData[i].Id];
                            if (!phaseData.IsUnlock && phaseUnlockData[i].Stars <= GetAllLevelStars())
                            {
                                phaseData.IsUnlock = true;
                            }
                        }
                        else if (phaseUnlockData[i].Stars <= GetAllLevelStars())
                        {
                            var data = new PhaseSaveData { IsUnlock = true };
                            LevelPhase.phaseData.Add(phaseUnlockData[i].Id, data);
                        }
                    }
                }
            }

            public static void SavePhaseData()
            {
                // The unlock pass runs first, so the stored data already includes phases just
                // opened.
                UnlockPhaseWithStars();
                SaveData.instance.Save<LevelPhaseSaveData>(Constant.SaveData.NewLevelPhase, LevelPhase);
            }

            /// <summary>
            /// Needs CurrentLevel, because it reads its id for the per-phase star property. The
            /// level property is MaxLevelId + 1, so 12 reports 13.
            /// </summary>
            public static void SaveLevel()
            {
                SaveLevelData();
                SavePhaseData();
                SaveMaxLevelId();

                GameEntry.Sdk.SetUserProperty("level", (MaxLevelId + 1).ToString());
                GameEntry.Sdk.SetUserProperty("star", GetAllLevelStars().ToString());
                var phase = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                GameEntry.Sdk.SetUserProperty(string.Format("stage_star_{0}", phase.Phase), GetPhaseStars(phase.Phase).ToString());
            }

            public static void ChangeGameMusic(DRLevels level)
            {
                // If the chosen level is in the current level's phase, the music is left as it is.
                // Otherwise, or with no current level, Music_GamePlay starts.
                if (CurrentLevel != null)
                {
                    var currLevel = GameEntry.DataTable.GetDataTable<DRLevels>().GetDataRow(CurrentLevel.id);
                    if (currLevel.Phase == level.Phase)
                    {
                        IsSameStage = true;
                        return;
                    }
                }
                IsSameStage = false;

                if (!IsSameStage)
                {
                    GameSoundManager.Instance.PlayMusic("Music_GamePlay");
                }
            }
        }
    }
}
