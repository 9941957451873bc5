/*
 * Checks the stage screen for a save in which the first five levels are passed. The test resets
 * the engine and points persistent data at a new temp folder. It saves level records with stars 3,
 * 2, 3, 1 and 3, then builds the scene and drives it with scripted "wait" and "click" commands
 * while console output is swallowed. It reads the StageItem rows from the scene roots and checks
 * which level buttons work and which row shows Start or Lock. It also checks how many stars each
 * level shows lit and that the third level button enters level 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSlash;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StageTests
    {
        [Fact]
        public void WithPhaseOnePassedItsLevelsAndPhaseTwosStartOpenAndTheRestStayShut()
        {
            Engine.Reset();
            // A new GUID folder keeps this run's save apart from other runs, so the five records
            // saved below are the only level data.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            int[] stars = { 3, 2, 3, 1, 3 };
            var levels = new Dictionary<int, GameData.Level>();
            for (int id = 1; id <= 5; id++)
            {
                // Each level counts as played and passed once, and its best stars come from the
                // array by position; for example, id 4 takes stars[3] = 1.
                levels[id] = new GameData.Level { id = id, playTimes = 1, passTimes = 1, maxStarCount = stars[id - 1] };
            }
            GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.LevelsKey, levels);

            Player.Program.BuildScene();
            var console = Console.Out;
            // The scene's console log is discarded, and the finally block puts the original writer
            // back even when an assertion fails.
            Console.SetOut(new StringWriter());
            try
            {
                Player.Program.Run("wait 5");
                Player.Program.Run("click Stage");
                Player.Program.Run("wait 1");

                StageItem[] rows = Engine.SceneRoots.SelectMany(go => go.GetComponentsInChildren<StageItem>()).ToArray();
                // The screen builds eleven rows: row 0 holds phase one's levels, row 1 is phase
                // two, and row 2 is a later phase.
                Assert.Equal(11, rows.Length);
                Assert.All(rows[0].ButtonLevels, b => Assert.True(b.interactable));
                Assert.All(rows.Skip(1).SelectMany(r => r.ButtonLevels), b => Assert.False(b.interactable));
                Assert.False(rows[0].ButtonStart.gameObject.activeSelf);
                Assert.True(rows[1].ButtonStart.gameObject.activeSelf);
                Assert.True(rows[2].ButtonLock.gameObject.activeSelf && !rows[2].ButtonStart.gameObject.activeSelf);
                var lit = new Color(0.99f, 0.73f, 0.1f);
                Image[][] levelStars = { rows[0].ImageStars1, rows[0].ImageStars2, rows[0].ImageStars3, rows[0].ImageStars4, rows[0].ImageStars5 };
                // For each of the five levels, the test counts the star images whose colour equals
                // lit; level 2 must show 2.
                Assert.Equal(stars, levelStars.Select(s => s.Count(star => star.color == lit)).ToArray());
                // ImageLevels is zero-based, so index 2 is the third level's picture.
                Assert.Equal("Level_3", rows[0].ImageLevels[2].sprite.name);

                // The prefab's call passes the button's index: the third button enters level 3.
                Assert.True(Player.Program.Click("Level3"));
                Assert.Equal("3", Logic.GameCommon.EnterLevelID);
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
