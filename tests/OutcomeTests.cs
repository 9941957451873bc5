/*
 * Plays the battle through GameSession scripts of clicks, waits, swipes and taps, then checks the
 * open forms, the static Battle and Data state and the saved level records. Each test seeds its
 * starting save data through the callback it gives GameSession, with SavePassed, SaveFailed or
 * tutorial marks only. It then enters a level either through the menus, through EnterInOrder or
 * through EnterLevel. Open, Shown, Darts and Running read the live scene and entity context after
 * each step. Ad counts outlive a session, so PlayAds and the ad tests reset them with
 * Battle.ExitBattle.
 */
using System.Collections.Generic;
using System.Linq;
using GameSlash;
using UnityEngine;
using Xunit;
using static GameSlash.Logic;

namespace Tests
{
    /// <summary>
    /// The battle's outcomes and menus, ads and items, played as a person plays them.
    /// </summary>
    public class OutcomeTests
    {
        // Level 1: an 8 x 8 square whose dart runs along y = 0; five corner cuts leave it far from its 60%.
        private static readonly string[] LoseLevel1 =
        {
            "click Start", "wait 0.5", "swipe -5 2 -2 5", "wait 0.5", "swipe 2 5 5 2", "wait 0.5", "swipe -5 -2 -2 -5",
            "wait 0.5", "swipe 2 -5 5 -2", "wait 0.5", "swipe -5 1.5 -1.5 5", "wait 4"
        };

        // Level 2: a 6 x 6 square; the same five corner cuts.
        private static readonly string[] LoseLevel2 =
        {
            "click Start", "wait 0.2", "swipe -4 2 -1 4", "wait 0.3", "swipe 1 4 4 2", "wait 0.3", "swipe -4 -2 -1 -4",
            "wait 0.3", "swipe 1 -4 4 -2", "wait 0.3", "swipe -4 1.5 -1.5 4", "wait 4"
        };

        /// <summary>
        /// Searches only active scene roots and returns the last match in root and hierarchy order.
        /// It returns null when no active root holds one, which is how the tests check that a form
        /// has closed.
        /// </summary>
        private static T Open<T>() where T : Component
        {
            return Engine.SceneRoots.Where(root => root != null && root.activeSelf).SelectMany(root => root.GetComponentsInChildren<T>()).LastOrDefault();
        }

        private static bool Shown(Component form, string path)
        {
            // Find takes a path relative to the form, such as "Menus/Skip/JumpOver". A missing
            // path gives null, so Shown is false both for a hidden node and for an absent one.
            Transform node = form.transform.Find(path);
            return node != null && node.gameObject.activeInHierarchy;
        }

        private static GameEntity[] Darts()
        {
            // Destroyed entities are excluded, so a dart removed by a bomb stops counting even if
            // its entity still exists.
            return Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.DartInfo, GameMatcher.Position).NoneOf(GameMatcher.Destroyed)).GetEntities();
        }

        private static bool Running()
        {
            return Contexts.sharedInstance.game.mainContrller.Controller.isRunning();
        }

        /// <summary>The run's first ad call, which PlayAD lets pass by, made as the main menu makes it.</summary>
        private static void SpendTheRunsFirstAd()
        {
            GameAD.PlayAD(GameAD.ADType.StageSelectLevel, 1);
        }

        /// <summary>Into a level in order, as the main menu's play and the success screen's continue go.</summary>
        private static void EnterInOrder(GameSession game, int levelId)
        {
            SpendTheRunsFirstAd();
            // The first ad call is spent before the loading event fires, so the level load is not
            // the call that PlayAD lets pass.
            GameEntry.Event.Fire(game, new GameToLoadingEvent(levelId));
            // Three seconds gives the loading and the ready screen time to open before the script
            // goes on.
            game.Run("wait 3");
        }

        private static void SavePassed(params int[] levels)
        {
            // The tutorial marks are saved before the level records. With no level ids,
            // SavePassed() saves an empty dictionary, so no level counts as passed.
            GameSession.SaveTutorialsDone(1, 6, 11, 16, 26, 31, 51);
            // Each listed level is saved as played once, passed once, best of 2 slices and 3
            // stars. For example, SavePassed(1, 2, 3, 4) leaves level 5 next in order.
            var data = levels.ToDictionary(id => id, id => new GameData.Level { id = id, playTimes = 1, passTimes = 1, minSliceTimes = 2, maxStarCount = 3 });
            GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.LevelsKey, data);
        }

        private static void SaveFailed(int level, int times)
        {
            GameSession.SaveTutorialsDone(1);
            // The saved failures add to the ones made during the test. This is how
            // SkipShowsOnlyAfterTheLevelsFailuresAndMovesOn reaches the skip offer with only two
            // losses of its own.
            var data = new Dictionary<int, GameData.Level> { { level, new GameData.Level { id = level, playTimes = times, faliedTimes = times } } };
            GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.LevelsKey, data);
        }

        // Winning

        [Fact]
        public void AWonLevelRecordsItsStarsAndContinueLoadsTheNext()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // A corner first, then the two cuts past the target: three slices, two stars (StarPoint 2,4).
                game.Run("click Play", "wait 3", "click Start", "wait 0.5", "swipe -5 2 -2 5", "wait 0.5", "swipe -6 1.5 6 1.5", "wait 1",
                    "swipe -6 -1.5 6 -1.5", "wait 0.5");
                // WinUIForm opens right after the winning cut, and the success screen follows only
                // after the longer wait below.
                Assert.NotNull(Open<WinUIForm>());
                game.Run("wait 4");

                var success = Open<GameBattleSuccessUIForm>();
                // A lit star has red 1 and a dim star has red 0.66, so 1, 1, 0.66 reads as two
                // stars earned out of three.
                Assert.Equal(new[] { 1f, 1f, 0.66f }, success.ImageStars.Select(star => star.color.r));
                Assert.Equal("3", success.TMPRemainSliceTimes.text);
                // The best-star record takes the two stars of this win, and the level counts as
                // passed after a single play.
                Assert.Equal(2, Data.Levels[1].maxStarCount);
                Assert.True(Data.Levels[1].HasPass());
                Assert.Equal(1, Data.Levels[1].playTimes);

                game.Run("click Continue", "wait 3");
                // Continue loads level 2 and stops at the ready screen rather than starting the
                // battle.
                Assert.Equal(2, Battle.LevelStaticData.Id);
                Assert.NotNull(Open<ReadyUIForm>());
            }
        }

        [Fact]
        public void WinningTheFifthLevelOfAPhaseShowsTheStageComplete()
        {
            // Levels 1 to 4 are already passed, so winning level 5 completes all five levels of
            // phase 1.
            using (var game = new GameSession(() => SavePassed(1, 2, 3, 4)))
            {
                EnterInOrder(game, 5);
                // Level 5: a 6 x 5 box whose dart starts at (-1, 0) heading 30 degrees.
                game.Run("click Start", "wait 0.1", "swipe 4.47 1.96 -3.93 -2.89", "wait 0.2", "swipe -0.9 -3.35 -0.9 3.5", "wait 5", "click Continue", "wait 1");

                var complete = Open<GameStageCompleteUIForm>();
                Assert.NotNull(complete);
                // Each StarN is a group of images, and every image in every group must be fully
                // lit.
                Assert.All(new[] { complete.Star1, complete.Star2, complete.Star3, complete.Star4, complete.Star5 },
                    stars => Assert.All(stars, star => Assert.Equal(1f, star.color.r)));
                Assert.True(GameLevelPhase.HasPassPhase(1));

                // The button is named by its path under the stage-complete form. Continuing from
                // there loads level 6, the first level after the phase.
                game.Run("click StageComplete(Clone)/Continue", "wait 3");
                Assert.Equal(6, Battle.LevelStaticData.Id);
            }
        }

        // The failed screen

        [Fact]
        public void OutOfSlicesContinueWithMoreSlicesGoesOnWithTheLevelsExtraSlices()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.Run("click Play", "wait 3");
                game.Run(LoseLevel1);
                Assert.NotNull(Open<GameBattleFailedUIForm>());
                // The failed screen here comes from running out of slices, with none left.
                Assert.Equal(0, Battle.GameBattleRemainSliceTimes.Value);

                game.Run("click ContinueAndTimes", "wait 1");
                Assert.Null(Open<GameBattleFailedUIForm>());
                // The failed form closes and the battle runs on with 3 more slices, without going
                // back through the ready screen.
                Assert.Equal(3, Battle.GameBattleRemainSliceTimes.Value);
                Assert.True(Running());
            }
        }

        [Fact]
        public void AfterCuttingADartContinueRelivesThroughTheReadyScreen()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // One vertical cut at x = -0.4 crosses the dart's line along y = 0. The failure
                // therefore comes from cutting the dart while 4 slices remain.
                game.Run("click Play", "wait 3", "click Start", "swipe -0.4 -5 -0.4 5", "wait 4");
                var failed = Open<GameBattleFailedUIForm>();
                // After a dart cut only Continue is offered. ContinueAndTimes, the out-of-slices
                // offer, stays hidden.
                Assert.True(Shown(failed, "Continue"));
                Assert.False(Shown(failed, "ContinueAndTimes"));

                game.Run("click Continue", "wait 0.5");
                Assert.NotNull(Open<ReadyUIForm>());
                // The revived battle waits at the ready screen, and only Start sets it running
                // again, with its slices back at 5.
                Assert.False(Running());
                game.Run("click Start", "wait 0.5");
                Assert.True(Running());
                Assert.Equal(5, Battle.GameBattleRemainSliceTimes.Value);
            }
        }

        [Fact]
        public void ReplayWithAnAdReloadsTheLevel()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.Run("click Play", "wait 3");
                game.Run(LoseLevel1);
                // When a level is entered through Play, the failed screen offers the ad replay
                // instead of the plain one.
                Assert.False(Shown(Open<GameBattleFailedUIForm>(), "Menus/Normal/Replay"));
                // The phase's repeat count is captured before the replay so it can be compared
                // after it.
                int repeats = Battle.LevelPhase.repeatTimes;

                game.Run("click ReplayAD", "wait 3");
                Assert.Null(Open<GameBattleFailedUIForm>());
                Assert.NotNull(Open<ReadyUIForm>());
                Assert.Equal(1, Battle.LevelStaticData.Id);
                Assert.Equal(5, Battle.GameBattleRemainSliceTimes.Value);
                // An area of 64 is the untouched 8 x 8 square, so the five corner cuts were
                // undone. The comparison is to 2 decimal places.
                Assert.Equal(64f, Contexts.sharedInstance.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity().shapeInfo.area, 2);
                // A replay in the same phase is no new repeat of the phase.
                Assert.Equal(repeats, Battle.LevelPhase.repeatTimes);
            }
        }

        [Fact]
        public void ALevelFromTheStageScreenReplaysWithoutAnAdOrGoesBackToTheStageScreen()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(1);
                game.Run(LoseLevel1);
                var failed = Open<GameBattleFailedUIForm>();
                // A level entered from the stage screen offers neither the ad replay nor
                // RetryStage.
                Assert.False(Shown(failed, "Menus/Normal/ReplayAD"));
                Assert.False(Shown(failed, "Menus/RetryStage"));

                game.Run("click Replay", "wait 3");
                Assert.NotNull(Open<ReadyUIForm>());
                Assert.Equal(5, Battle.GameBattleRemainSliceTimes.Value);

                game.Run(LoseLevel1);
                // The second loss leaves through Stage. The battle form closes and the stage
                // screen is open.
                game.Run("click Stage", "wait 3");
                Assert.Null(Open<GameBattleUIForm>());
                Assert.NotNull(Open<StageUIForm>());
            }
        }

        [Fact]
        public void SkipShowsOnlyAfterTheLevelsFailuresAndMovesOn()
        {
            using (var game = new GameSession(() => SaveFailed(1, 1)))
            {
                game.Run("click Play", "wait 3");
                game.Run(LoseLevel1);
                // After this loss the level's failures are still below its limit, so the Skip
                // group stays hidden.
                Assert.False(Shown(Open<GameBattleFailedUIForm>(), "Menus/Skip"));

                game.Run("click ReplayAD", "wait 3");
                game.Run(LoseLevel1);
                Assert.True(Data.Levels[1].faliedTimes >= Battle.LevelStaticData.MaxFailedTimes);
                // The earlier failures and the two losses here reach MaxFailedTimes, and JumpOver
                // shows.
                Assert.True(Shown(Open<GameBattleFailedUIForm>(), "Menus/Skip/JumpOver"));

                game.Run("click JumpOver", "wait 3");
                // Jumping over marks level 1 skipped and loads level 2 as if it had been passed.
                Assert.True(Data.Levels[1].isJumpOver);
                Assert.Equal(2, Battle.LevelStaticData.Id);
            }
        }

        [Fact]
        public void RetryStageOnALaterLevelAsksFirstThenRestartsThePhase()
        {
            using (var game = new GameSession(() => SavePassed(1)))
            {
                EnterInOrder(game, 2);
                game.Run(LoseLevel2);

                game.Run("click RetryStage", "wait 0.5");
                // RetryStage asks first, and the level stays 2 until the answer.
                Assert.NotNull(Open<GameConfirmUIForm>());
                Assert.Equal(2, Battle.LevelStaticData.Id);

                game.Run("click Ok", "wait 3");
                // Ok restarts the phase from its first level, level 1, at the ready screen.
                Assert.Equal(1, Battle.LevelStaticData.Id);
                Assert.NotNull(Open<ReadyUIForm>());
            }
        }

        [Fact]
        public void HomeLeavesForTheMainMenu()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.Run("click Play", "wait 3");
                game.Run(LoseLevel1);
                game.Run("click Home", "wait 3");
                Assert.Null(Open<GameBattleUIForm>());
                // Home from level 1 leaves without asking and opens the main menu.
                Assert.NotNull(Open<MainUIForm>());
            }
        }

        // Pause

        [Fact]
        public void PauseStopsTheBattleAndResumeGoesOn()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.Run("click Play", "wait 3", "click Start", "wait 0.2", "click Pause", "wait 0.2");
                // The dart's position is read once the pause is in place, and after a full second
                // it must not have moved.
                Vector2 paused = Darts()[0].position.Position;
                game.Run("wait 1");
                Assert.Equal(paused, Darts()[0].position.Position);

                game.Run("click Resume", "wait 0.2");
                Assert.Null(Open<GameBattlePauseUIForm>());
                // After Resume the pause form is closed and the dart has moved again within 0.2 s.
                Assert.NotEqual(paused, Darts()[0].position.Position);
            }
        }

        [Fact]
        public void LeavingALaterLevelFromThePauseScreenAsksFirst()
        {
            using (var game = new GameSession(() => SavePassed(1)))
            {
                EnterInOrder(game, 2);
                game.Run("click Start", "wait 0.2", "click Pause", "wait 0.2", "click Home", "wait 0.5");
                // On a later level, Home from the pause screen asks for confirmation instead of
                // leaving at once.
                Assert.NotNull(Open<GameConfirmUIForm>());

                game.Run("click Ok", "wait 3");
                Assert.Null(Open<GameBattleUIForm>());
                Assert.NotNull(Open<MainUIForm>());
            }
        }

        // Ads: the phone stand-in has neither a reward video nor an interstitial ready.

        /// <summary>The serial id of a form asking for an ad; no open form has it.</summary>
        private const int Asker = 4242;

        /// <summary>
        /// Collects every GameADCompleteEvent into a list, then makes the given number of ad calls
        /// for the form Asker. After each call it waits 0.1 s so the answer's event can arrive. The
        /// list holds only answers to these calls, so its count shows how many calls were answered.
        /// </summary>
        private static List<GameADCompleteEvent> PlayAds(GameSession game, GameAD.ADType type, int times)
        {
            var answers = new List<GameADCompleteEvent>();
            GameEntry.Event.Subscribe(GameADCompleteEvent.EventId, (sender, e) => answers.Add((GameADCompleteEvent)e));
            // Leaving a battle starts the ads' count per battle afresh.
            Battle.ExitBattle();
            SpendTheRunsFirstAd();
            game.Run("wait 0.1");
            // This drops the answer to the first ad call, which is not one of the calls being
            // counted.
            answers.Clear();
            for (int i = 0; i < times; i++)
            {
                GameAD.PlayAD(type, 1, Asker);
                game.Run("wait 0.1");
            }

            return answers;
        }

        [Fact]
        public void WithoutAnAdTheAdsRowsFallbackSucceedsAsOftenAsItsSpecialThenTheTipShows()
        {
            // SubADService is saved as false, so ads take their normal path.
            using (var game = new GameSession(() => GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.SubADService, false)))
            {
                // Ads row 4 (SkipLevel): Special 3.
                var answers = PlayAds(game, GameAD.ADType.SkipLevel, 3);
                Assert.Equal(3, answers.Count);
                // Every answer is a success without a video, sent back to the asking form Asker
                // and tagged with the ad type that was asked for.
                Assert.All(answers, answer => Assert.True(answer.isSuccess && !answer.isVideo && answer.UIFormID == Asker && answer.Type == GameAD.ADType.SkipLevel));
                Assert.Null(Open<TipUIForm>());

                GameAD.PlayAD(GameAD.ADType.SkipLevel, 1, Asker);
                game.Run("wait 0.1");
                // The fourth call exceeds Special 3, so no answer arrives, and the tip opens with
                // the translated video-unready text.
                Assert.Equal(3, answers.Count);
                Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("Tips_VideoUnready"), Open<TipUIForm>().GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

                // Ads row 3 (ReplayLevel): Special -1, no limit.
                Assert.Equal(5, PlayAds(game, GameAD.ADType.ReplayLevel, 5).Count);
                // The counts live as long as the process: leave them as a new run has them.
                Battle.ExitBattle();
            }
        }

        [Fact]
        public void WithNoAdsBoughtEveryAdSucceedsAtOnce()
        {
            // SubADService is saved as true, so every call succeeds without a video or a tip.
            using (var game = new GameSession(() => GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.SubADService, true)))
            {
                try
                {
                    var answers = PlayAds(game, GameAD.ADType.SkipLevel, 5);
                    Assert.Equal(5, answers.Count);
                    Assert.All(answers, answer => Assert.True(answer.isSuccess));
                    Assert.Null(Open<TipUIForm>());
                }
                finally
                {
                    // Data.NoADs is reset in finally, even when an assertion fails, so later tests
                    // in the process start without it.
                    Data.NoADs = false;
                }
            }
        }

        // Items: a reward cut off drops its item, and tapping it (or a queued reward) releases it.

        /// <summary>The item released as a tapped drop releases it.</summary>
        private static void Release(GameSession game, int itemId)
        {
            // Fires the release as a tap would, then waits 2 s for the item to reach its slot and
            // take effect.
            GameEntry.Event.Fire(game, new BattleReleaseItemEvent(itemId));
            game.Run("wait 2");
        }

        private static GameBattleItemView Slot()
        {
            // The first of the battle form's item slots.
            return Open<GameBattleUIForm>().ViewItems[0];
        }

        [Fact]
        public void AShieldCutOffAndTappedFillsASlotAndIsHeld()
        {
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(6);
                // The cut at y = 2.5 cuts off a reward, but nothing is held until its drop is
                // tapped.
                game.Run("click Start", "wait 0.3", "swipe -6 2.5 6 2.5", "wait 1");
                Assert.Equal(0, BattleLogicUtility.GetItemShieldCount());

                // The tap at (0, 3.25) lands on the dropped shield. The shield count becomes 1,
                // and the first slot shows it with a count of "1".
                game.Run("tap 0 3.25", "wait 2");
                Assert.Equal(1, BattleLogicUtility.GetItemShieldCount());
                Assert.True(Slot().gameObject.activeSelf);
                Assert.Equal("1", Slot().TMPItemCount.text);
            }
        }

        [Fact]
        public void ABombDestroysADart()
        {
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(8);
                game.Run("click Start", "wait 0.2");
                // Level 8 starts with two live darts, and releasing item 2, the bomb, leaves one.
                Assert.Equal(2, Darts().Length);
                Release(game, 2);
                Assert.Single(Darts());
            }
        }

        [Fact]
        public void APowerBladeHoldsForItsTime()
        {
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(16);
                game.Run("click Start", "wait 0.2");
                // Item 3, the power blade, sets the flag and fills the slot. After a further 10 s
                // both are cleared.
                Release(game, 3);
                Assert.True(Contexts.sharedInstance.game.isItemPowerBlade);
                Assert.True(Slot().gameObject.activeSelf);

                game.Run("wait 10");
                Assert.False(Contexts.sharedInstance.game.isItemPowerBlade);
                Assert.False(Slot().gameObject.activeSelf);
            }
        }

        [Fact]
        public void SlowTimeHalvesTheBattlesSpeedForItsTimeOnACommaLocaleAndItsGreyEdgesGoAfterAPauseInItsLastSecond()
        {
            // The session runs inside the CommaDecimals scope, so the item's timing is read under
            // a comma-decimal locale.
            using (new CommaDecimals())
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(2);
                game.Run("click Start", "wait 0.2");
                Release(game, 5);
                // The hourglass, item 5, halves the time speed and shows the grey edges.
                Assert.Equal(0.5f, Services.Singleton.TimeService.GetTimeSpeed());
                GameObject edges = Open<CreateBackGroundEffect>()._BackgroundItemSlow.gameObject;
                Assert.True(edges.activeSelf);
                Vector2 from = Darts()[0].position.Position;
                game.Run("wait 0.25");
                // This is how far the dart travels in 0.25 s at half speed, the baseline for the
                // check at full speed.
                float slow = Vector2.Distance(from, Darts()[0].position.Position);

                // Paused with two frames of its 8 s left, the grey edges fading since its last second began: they
                // are gone by the end of the pause, and the frame it still runs after it must not bring them back.
                while (BattleLogicUtility.GetIteminfo(5).Value.RemainCD.Value * 8 > 2.5f / 60)
                {
                    // Frames are stepped one at a time until the item's remaining fraction times 8
                    // s is at most 2.5/60 s. For example, a fraction of 0.005 gives 0.04 s, about
                    // two frames at 60 frames per second.
                    Engine.Frame();
                }
                // The pause falls within those last two frames. After resume and a full second,
                // the speed is back to 1 and the edges stay hidden.
                game.Run("click Pause", "wait 2", "click Resume", "wait 1");
                Assert.Equal(1f, Services.Singleton.TimeService.GetTimeSpeed());
                Assert.False(edges.activeSelf);
                from = Darts()[0].position.Position;
                game.Run("wait 0.25");
                // In the same 0.25 s at full speed the dart covers twice the slow distance, to 1
                // decimal place.
                Assert.Equal(slow * 2, Vector2.Distance(from, Darts()[0].position.Position), 1);
            }
        }

        [Fact]
        public void ACooldownItemTappedWhileAnotherFliesWaitsInItsSlotAtFullCooldownThenCountsDown()
        {
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(2);
                game.Run("click Start", "wait 0.2");
                // The power blade is released first. The hourglass is fired 0.4 s later, while the
                // blade is still flying.
                GameEntry.Event.Fire(game, new BattleReleaseItemEvent(3));
                game.Run("wait 0.4");
                GameEntry.Event.Fire(game, new BattleReleaseItemEvent(5));
                // The power blade has landed in the first slot; the hourglass still flies to the second.
                game.Run("wait 1.6");
                var slots = Open<GameBattleUIForm>().ViewItems;
                Assert.True(slots[1].gameObject.activeSelf);
                // The hourglass waits in the second slot with its cooldown icon full, 1, until its
                // time starts.
                Assert.Equal(1f, slots[1].ImageItemCDIcon.fillAmount);

                game.Run("wait 1");
                // A second later the fill has dropped below 0.99 but not below 0.5, so it is
                // counting down. The game's output must hold no exception.
                Assert.InRange(slots[1].ImageItemCDIcon.fillAmount, 0.5f, 0.99f);
                Assert.DoesNotContain("Exception", game.Output);
            }
        }

        [Fact]
        public void ACoinDropTappedShowsItsCoins()
        {
            using (var game = new GameSession(() => SavePassed()))
            {
                game.EnterLevel(44);
                // The cut at y = -1 drops a coin reward, and the tap at (-1.5, -1.8) picks it up.
                // After 0.01 s the coin effect shows "+" followed by digits.
                game.Run("click Start", "wait 0.2", "swipe -4 -1 4 -1", "wait 1", "tap -1.5 -1.8", "wait 0.01");
                var coins = Open<EffectCoinView>();
                Assert.NotNull(coins);
                Assert.Matches(@"^\+\d+$", coins.CoinTextMesh.text);
            }
        }
    }
}
