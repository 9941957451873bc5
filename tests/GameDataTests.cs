/*
 * Covers the save store and what is built on it: SaveData round trips through a data folder's
 * file, the current phase and level worked out from saved level progress, and dart positions read
 * from level text under a comma-decimal culture. Every test points Application.persistentDataPath
 * at a fresh temporary folder, so saves never carry over between tests. The progress test builds a
 * GameEntry by hand, loads the Levels and PhaseUnlock tables, and calls Logic.Data.Load after each
 * save so the game reads the new progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameSlash;
using GameSlash.Utility;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Tests
{
    public class GameDataTests
    {
        private static string NewDataFolder()
        {
            // A new GUID on each call, so every folder starts empty.
            return Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
        }

        [Fact]
        public void SaveDataIsReadBackByANewStoreAfterARestart()
        {
            string folder = NewDataFolder();
            Application.persistentDataPath = folder;
            SaveData.instance.Save(Constant.SaveData.LevelsKey, new Dictionary<int, GameData.Level> { { 3, new GameData.Level { id = 3, passTimes = 2, maxStarCount = 3 } } });
            SaveData.instance.Save(Constant.SaveData.SettingKey, new GameData.Setting { SelectLanguage = "Chinese", isMuteMusic = true });
            SaveData.instance.Save("Item.num_1", 4);
            SaveData.instance.Save(Constant.SaveData.TutorialKey, new List<int> { 1, 6 });

            // Another data folder and back: the store of the folder is made anew from its file.
            Application.persistentDataPath = NewDataFolder();
            Assert.False(SaveData.instance.KeyExists("Item.num_1"));
            Application.persistentDataPath = folder;

            SaveData store = SaveData.instance;
            Assert.Equal(4, store.Load<int>("Item.num_1"));
            // A key never written returns the given default, here 7.
            Assert.Equal(7, store.Load("Item.num_2", 7));
            Assert.Equal(new List<int> { 1, 6 }, store.Load<List<int>>(Constant.SaveData.TutorialKey));
            GameData.Level level = store.Load<Dictionary<int, GameData.Level>>(Constant.SaveData.LevelsKey)[3];
            Assert.Equal(2, level.passTimes);
            Assert.Equal(3, level.maxStarCount);
            GameData.Setting setting = store.Load<GameData.Setting>(Constant.SaveData.SettingKey);
            Assert.Equal("Chinese", setting.SelectLanguage);
            Assert.True(setting.isMuteMusic);
            // A field never set comes back with its default value, false.
            Assert.False(setting.isMuteSound);
        }

        [Fact]
        public void TheCurrentPhaseAndLevelFollowTheSavedProgress()
        {
            Engine.Reset();
            Application.persistentDataPath = NewDataFolder();
            var entry = new GameObject("GameEntry");
            entry.AddComponent<EventComponent>();
            entry.AddComponent<ResourceComponent>();
            entry.AddComponent<DataTableComponent>();
            // SdkComponent is added here as well; one frame runs before the tables are requested
            // and another runs after.
            entry.AddComponent<SdkComponent>();
            entry.AddComponent<GameEntry>();
            Engine.Frame();
            GameEntry.DataTable.LoadDataTable("Levels", null);
            GameEntry.DataTable.LoadDataTable("PhaseUnlock", null);
            Engine.Frame();

            var levels = new Dictionary<int, GameData.Level>();
            SaveData.instance.Save(Constant.SaveData.LevelsKey, levels);
            Logic.Data.Load();
            Assert.Equal(1, Logic.GameLevel.CurrBattlePhaseID());

            // Phase 1 passed but for its last level: still phase 1. A skipped level counts as passed.
            for (int id = 1; id <= 4; id++)
            {
                levels[id] = new GameData.Level { id = id, passTimes = 1 };
            }
            levels[5] = new GameData.Level { id = 5, faliedTimes = 3 };
            SaveData.instance.Save(Constant.SaveData.LevelsKey, levels);
            Logic.Data.Load();
            Assert.Equal(1, Logic.GameLevel.CurrBattlePhaseID());

            // Marking level 5 as skipped on the same object and saving again finishes phase 1, so
            // the current level becomes 6, the first level of phase 2.
            levels[5].isJumpOver = true;
            SaveData.instance.Save(Constant.SaveData.LevelsKey, levels);
            Logic.Data.Load();
            Assert.Equal(2, Logic.GameLevel.CurrBattlePhaseID());
            Assert.Equal(6, Logic.GameLevel.CurrBattleLevelID());

            // Every level passed: the last phase, not one past it.
            for (int id = 1; id <= 55; id++)
            {
                levels[id] = new GameData.Level { id = id, passTimes = 1 };
            }
            SaveData.instance.Save(Constant.SaveData.LevelsKey, levels);
            Logic.Data.Load();
            // 55 levels at five per phase make 11 phases, and the answer stops at 11.
            Assert.Equal(11, Logic.GameLevel.CurrBattlePhaseID());

            // As a new run has them, the phases' level lists are loaded by the first question about them.
            typeof(Logic.Level).GetField("phaseLevels", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Assert.True(Logic.Level.IsFinalStageLevel(10));
            Assert.Equal(6, Logic.Level.GetPhaseMinLevel(2));
        }

        [Fact]
        public void ALevelsDartsReadTheirPositionsAlikeOnADeviceWithDecimalCommas()
        {
            using (new GameSession())
            using (new CommaDecimals())
            {
                // The session is built before the comma culture, so only the parsing runs under
                // de-DE; the number fields must still read as 1.5 and -2.25, and Assert.Single
                // checks that exactly one dart comes back.
                levelDartData dart = Assert.Single(Logic.Sharpes.GetDartDatas(new[] { "2,1.5,-2.25" }));
                Assert.Equal(new Vector2(1.5f, -2.25f), dart.DartPosition);
            }
        }
    }
}
