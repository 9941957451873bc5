/*
 * Holds the saved game state that Load reads: settings, level records, tutorials, phase records,
 * the slice effect and the no-ads flag. Each value falls back to a default when its key is
 * missing. Save writes the fields back but does nothing until Load has finished. CheckDataUpdate
 * picks migration steps from the stored data version.
 */
using System.Collections.Generic;
using GameSlash.Utility;

namespace GameSlash
{
    public static partial class Logic
    {
        public static class Data
        {
            /// <summary>
            /// 判定数据是否加载完毕
            /// true: 已经加载了数据
            /// false: 还没加载数据
            /// </summary>
            public static bool HasLoadData = false;

            /// <summary>
            /// 系统设置
            /// </summary>
            public static GameData.Setting Setting;

            public static List<int> Tutorials;

            /// <summary>
            /// 存储方案
            /// </summary>
            public static Dictionary<int, GameData.Level> Levels;

            /// <summary>
            /// 存储每个主题的开启数据
            /// </summary>
            public static Dictionary<int, GameData.LevelPhase> LevelPhases;

            /// <summary>
            /// 当前使用的飞镖特效ID
            /// </summary>
            public static int SliceEffect;

            /// <summary>
            /// Set only when the SubADService key exists; otherwise it keeps its earlier value,
            /// false at startup.
            /// </summary>
            public static bool NoADs;

            /// <summary>
            /// 通过本地缓存加载游戏所需数据
            /// </summary>
            public static void Load()
            {
                var data = SaveData.instance;
                // These defaults apply only when no settings are saved. PrePlayDay "-1" matches no
                // date, so GameCommon.StatisticsPlayDay counts the first day played.
                Setting = data.Load(Constant.SaveData.SettingKey,
                    new GameData.Setting()
                    {
                        isMuteMusic = false,
                        isMuteSound = false,
                        isOpenVibrate = true,
                        isOpenNotification = true,
                        SelectLanguage = "English",
                        PlayDay = 0,
                        PlayTime = 0,
                        PrePlayDay = "-1"
                    }
                );

                Levels =
                    data.Load(Constant.SaveData.LevelsKey,
                        new Dictionary<int, GameData.Level>());
                Tutorials = data.Load(Constant.SaveData.TutorialKey, new List<int>());
                LevelPhases =
                    data.Load(Constant.SaveData.LevelPhasesKey,
                        new Dictionary<int, GameData.LevelPhase>());
                // Effect 1 when none is saved.
                SliceEffect = data.Load(Constant.SaveData.SliceEffect, 1);

                if (data.KeyExists(Constant.SaveData.SubADService))
                {
                    NoADs = data.Load<bool>(Constant.SaveData.SubADService, false);
                    GameEntry.Sdk.SetUserProperty("is_noAds", NoADs.ToString());
                }

                // The knife property is sent on every load; the no-ads property only when a value
                // was saved.
                GameEntry.Sdk.SetUserProperty("knife_id", SliceEffect.ToString());

                HasLoadData = true;
            }

            public static void Save()
            {
                // 没有加载数据的话，直接存储会造成数据的丢失。
                // 游戏启动过程，有可能就会报Crash.
                if (!HasLoadData)
                {
                    return;
                }

                var data = SaveData.instance;
                // NoADs is not written here.
                data.Save(Constant.SaveData.TutorialKey, Tutorials);
                data.Save(Constant.SaveData.SettingKey, Setting);
                data.Save(Constant.SaveData.LevelsKey, Levels);
                data.Save(Constant.SaveData.LevelPhasesKey, LevelPhases);
                data.Save(Constant.SaveData.SliceEffect, SliceEffect);
            }

            private static void _CheckDataVersion()
            {
                var data = SaveData.instance;

                int version = data.Load<int>(Constant.SaveData.DataVersionKey, -1);
                // The stored version picks the migration step. Version 1 runs the step to version
                // 2; other values run none.
                switch (version)
                {
                    case 1:
                        _Update_1_2();
                        break;
                    default:
                        break;
                }

                if (data.Load<int>(Constant.SaveData.DataVersionKey, -1) !=
                    Constant.SaveData.DataVersion)
                {
                    _CheckDataVersion();
                }
            }

            private static void _Update_1_2()
            {
                
            }

            public static void CheckDataUpdate()
            {
                var data = SaveData.instance;

                int version = data.Load<int>(Constant.SaveData.DataVersionKey, -1);

                if (version == -1 || version == Constant.SaveData.DataVersion)
                {
                    // There is no save data. Or the save data is the
                    // latest, so there is no need to update.
                    return;
                }

                _CheckDataVersion();
            }
        }
    }
}
