/*
 * Runs tutorial, settings, trail and shop flows end to end through GameSession, which drives the
 * game with text commands such as "click", "wait", "swipe" and "tap" and keeps what it prints in
 * Output. Each test prepares its saves in a setup callback given to GameSession. It then reads
 * tutorial and battle state from Contexts.sharedInstance and looks for HUD nodes and printed text.
 * The helpers find an on-screen tutorial node, capture the text of a single "show" and save the
 * same star count for a run of levels.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSlash;
using I2.Loc;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialSettingsTests
    {
        private static GameContext Game => Contexts.sharedInstance.game;

        /// <summary>The battle HUD's tutorial node at the given path under "Tutorial", if it is on the screen.</summary>
        private static GameObject TutorialNode(string path)
        {
            // Single fails the test unless exactly one BattleUITutorialController exists under the
            // scene roots.
            var hud = Engine.SceneRoots.SelectMany(go => go.GetComponentsInChildren<BattleUITutorialController>()).Single();
            var node = hud.transform.Find("Tutorial/" + path);
            // A node that exists but is inactive, either itself or through a parent, counts as
            // absent, so tests can assert Null once a step hides it.
            return node != null && node.gameObject.activeInHierarchy ? node.gameObject : null;
        }

        /// <summary>What one "show" prints.</summary>
        private static string Show(GameSession game)
        {
            // Output keeps growing through the session, so the length is noted before the command
            // and Substring returns only what "show" added.
            int start = game.Output.Length;
            game.Run("show");
            return game.Output.Substring(start);
        }

        private static void SaveStars(int levels, int stars)
        {
            var saved = new Dictionary<int, GameData.Level>();
            for (int id = 1; id <= levels; id++)
            {
                // Every level from 1 to levels gets the same count, so the total is levels ×
                // stars; 5 levels at 2 stars make 10.
                saved[id] = new GameData.Level { id = id, playTimes = 1, passTimes = 1, maxStarCount = stars };
            }
            GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.LevelsKey, saved);
        }

        [Fact]
        public void LevelOnesTutorialMovesOnOnlyWithTheSwipeItShowsAndIsRecordedAtItsEnd()
        {
            using (var game = new GameSession())
            {
                // These commands leave level one's tutorial at step 1.
                game.Run("click Play", "wait 3", "click Start", "wait 1");
                Assert.Equal(1, Game.tutorial.TutorialIndex);
                // This is the area before any cut; finding the same area later shows that a swipe
                // cut nothing.
                float area = GameSession.ShapeArea();

                // A cut elsewhere is not the tutorial's: the shape stays whole and the step stays.
                game.Run("swipe -5 2.5 5 2.5", "wait 1");
                Assert.Equal(area, GameSession.ShapeArea());
                Assert.Equal(1, Game.tutorial.TutorialIndex);

                // The lower swipe is the one the step accepts; it moves the tutorial to step 2,
                // which shows the full-screen mask.
                game.Run("swipe -5 -2.5 5 -2.5", "wait 1");
                Assert.Equal(2, Game.tutorial.TutorialIndex);
                Assert.NotNull(TutorialNode("UIFullMask"));

                game.Run("click UIFullMask", "wait 1");
                Assert.Equal(3, Game.tutorial.TutorialIndex);
                Assert.Equal("Swipe to cut the shape. Keep clear of the darts!",
                    TutorialNode("Tips").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

                // In step 3 the same upper swipe that step 1 ignored now ends the tutorial and
                // hides the tips.
                game.Run("swipe -5 2.5 5 2.5", "wait 1");
                Assert.False(Game.hasTutorial);
                Assert.Null(TutorialNode("Tips"));
                game.Run("quit");
                // The saved tutorial list is read after quitting, and it must contain level one's
                // id.
                Assert.Contains(1, GameSlash.Utility.SaveData.instance.Load<List<int>>(Constant.SaveData.TutorialKey));
            }
        }

        [Fact]
        public void LevelSixsTutorialWaitsForTheDroppedItemThenResumesTheBattleAndIsNotShownAgain()
        {
            // Level one's tutorial is saved as done, so the only tutorial that runs is level
            // six's.
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(6);
                // On a phone that writes decimals with a comma, the mask's hole still lies over the dropped item.
                using (new CommaDecimals())
                {
                    game.Run("click Start", "wait 1", "swipe -5 2.5 5 2.5", "wait 1");
                }
                Assert.Equal(2, Game.tutorial.TutorialIndex);
                Assert.NotNull(TutorialNode("UIMask/Hand"));
                var item = Engine.SceneRoots.SelectMany(go => go.GetComponentsInChildren<BonusView>()).Single();
                // The mask's raycast filter returns false at the item's screen point, so touches
                // pass through the mask there and reach the item.
                Assert.False(TutorialNode("UIMask").GetComponent<UITutorial>().IsRaycastLocationValid(Camera.main.WorldToScreenPoint(item.transform.position), Camera.main));
                // The battle stays paused while the tutorial waits for the item to be picked up.
                Assert.Equal(BattleState.Battle_Pause, Contexts.sharedInstance.gameInfo.stateInfo.State);

                // A tap away from the item does not pick it up.
                game.Run("tap 2 -2", "wait 1");
                Assert.Equal(2, Game.tutorial.TutorialIndex);

                // The dropped item is expected at (0, 3.25), so this tap picks it up and moves the
                // tutorial to step 3.
                game.Run("tap 0 3.25", "wait 1");
                Assert.Equal(3, Game.tutorial.TutorialIndex);
                Assert.Null(TutorialNode("UIMask"));
                Assert.NotNull(TutorialNode("UITutorial_2"));

                game.Run("click UITutorial_2", "wait 1");
                Assert.False(Game.hasTutorial);
                Assert.Contains(6, Logic.Data.Tutorials);
                Assert.Equal(BattleState.Battle_Running, Contexts.sharedInstance.gameInfo.stateInfo.State);

                // The replay enters level six again, and since 6 is now among the finished
                // tutorials, it must not start again.
                game.Run("click Pause", "wait 1", "click Replay", "wait 3", "click Start", "wait 1");
                Assert.Equal(6, Logic.Battle.LevelStaticData.Id);
                Assert.False(Game.hasTutorial);
            }
        }

        [Fact]
        public void MutedMusicAndTheChosenLanguageAreAppliedAndKeptAtTheNextStart()
        {
            string firstData;
            using (var game = new GameSession())
            {
                // The first session's data folder is kept so the second session can start from a
                // copy of its save file.
                firstData = Application.persistentDataPath;
                game.Run("click Settings", "wait 1", "click Music", "click Item 1: Chinese", "wait 1");
                Assert.True(GameEntry.Sound.GetSoundGroup("Music").Mute);
                Assert.Contains("Text \"设置\"", Show(game));
                game.Run("quit");
            }

            // A new start: the language is the engine's until the save says otherwise.
            LocalizationManager.CurrentLanguage = "English";
            using (var game = new GameSession(() =>
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                // The second session has its own data folder, and copying SaveData.json into it
                // makes the first session's settings the only saved state.
                File.Copy(Path.Combine(firstData, "SaveData.json"), Path.Combine(Application.persistentDataPath, "SaveData.json"));
            }))
            {
                Assert.True(GameEntry.Sound.GetSoundGroup("Music").Mute);
                // The level-select music already starts muted, which shows the setting is applied
                // at start and not only when changed.
                Assert.Contains("Play sound 'Music_ChooseLevel' in group 'Music', looping, muted.", game.Output);
                // Carriage returns are removed so the expected newline matches on either line
                // ending.
                Assert.Contains("Play [button]\n            Text \"开始\"", Show(game).Replace("\r", ""));
            }
        }

        [Fact]
        public void ATrailLockedByStarsCannotBeChosenAnOpenOneCanAndTheBattleUsesIt()
        {
            using (var game = new GameSession(() =>
            {
                // Five levels at 2 stars give 10 stars, which opens the second trail (10) but not
                // the third (20).
                SaveStars(5, 2);
                GameSession.SaveTutorialsDone(1, 6);
            }))
            {
                game.Run("click Blades", "wait 1");
                // Ten stars: the second trail (10) is open, the third (20) is not.
                game.Run("click SliceEffectItem(Clone)#3", "wait 1");
                // Clicking the locked third trail leaves the first trail chosen.
                Assert.Equal(1, Logic.Data.SliceEffect);
                game.Run("click SliceEffectItem(Clone)#2", "wait 1");
                Assert.Equal(2, Logic.Data.SliceEffect);

                game.Run("click Home", "wait 1");
                game.EnterLevel(2);
                game.Run("click Start", "wait 1");
                var trail = Engine.SceneRoots.SelectMany(go => go.GetComponentsInChildren<TrailView>()).Single();
                // In battle only the second of the three trail nodes is active, matching the
                // choice of trail 2.
                Assert.Equal(new[] { false, true, false }, trail.TrailNodes.Select(node => node.activeSelf).ToArray());
            }
        }

        [Fact]
        public void ThePhoneThatNeverBoughtNoAdsIsAskedToSubscribeAndAdsStayOn()
        {
            using (var game = new GameSession())
            {
                game.Run("click NoAds", "wait 1");
                // The press first checks whether the product is a subscription and then calls
                // subscript; both calls must appear in the printed output.
                Assert.Contains("isSubProduct(happy.slicego.coins.0.99)", game.Output);
                Assert.Contains("subscript(happy.slicego.coins.0.99)", game.Output);
                Assert.False(Logic.Data.NoADs);
                // With no purchase recorded, the ad check for replaying a level still returns
                // Normal.
                Assert.Equal(Logic.GameAD.ShowType.Normal, Logic.GameAD.CheckADStatus((int)Logic.GameAD.ADType.ReplayLevel));
            }
        }
    }
}
