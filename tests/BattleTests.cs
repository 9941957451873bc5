/*
 * Drives whole battles through GameSession: each test builds a fresh game on a save with chosen
 * tutorials done, enters a level, presses Start and then feeds swipes, waits, item releases or raw
 * pointer frames. Results are read back from the shared Entitas contexts: shape area, remaining
 * slice count, battle state, failure events and the dart entities. Helpers turn a dart's current
 * position or velocity into a swipe command string. Level layouts, such as obstacle and dart
 * positions, are taken from the tests' own comments rather than read from data. Only the camera
 * shake test builds its own GameObject without a session.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameSlash;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Read anew on each access rather than cached, so it follows whatever
        /// Contexts.sharedInstance holds at that moment.
        /// </summary>
        private static GameContext Game => Contexts.sharedInstance.game;

        /// <summary>
        /// Tests call this again after each wait instead of keeping an old result, since darts
        /// spawn, split and vanish during play.
        /// </summary>
        private static GameEntity[] Darts()
        {
            return Game.GetGroup(GameMatcher.DartInfo).GetEntities();
        }

        private static BattleState State()
        {
            return Contexts.sharedInstance.gameInfo.stateInfo.State;
        }

        private static string Swipe(Vector2 from, Vector2 to)
        {
            // Formatted with the invariant culture so the command uses dot decimals even inside
            // CommaDecimals; from (-0.5, 1.5) to (0.5, 1.5) this gives "swipe -0.5 1.5 0.5 1.5".
            return string.Format(CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3}", from.x, from.y, to.x, to.y);
        }

        /// <summary>A finger across the dart inside the shape, which cuts nothing.</summary>
        private static string SwipeOver(GameEntity dart)
        {
            Vector2 p = dart.position.Position;
            // A two-unit horizontal stroke centred on the dart: a dart at (0.3, 0.2) gives a swipe
            // from (-0.7, 0.2) to (1.3, 0.2).
            Vector2 side = new Vector2(1, 0);
            return Swipe(p - side, p + side);
        }

        /// <summary>A swipe through the whole shape along the dart's way, so the dart stays on it.</summary>
        private static string SwipeAlong(GameEntity dart)
        {
            Vector2 p = dart.position.Position;
            // The dart's unit velocity scaled to 10 gives a 20-unit stroke through the dart; a
            // velocity of (3, 4) becomes (6, 8), so the swipe runs from p - (6, 8) to p + (6, 8).
            Vector2 way = dart.velocity.Value.normalized * 10;
            return Swipe(p - way, p + way);
        }

        private static List<BattleFailedEvent.FailedType> Failures()
        {
            var failures = new List<BattleFailedEvent.FailedType>();
            // Appends the type of each BattleFailedEvent fired from now on; tests call this after
            // the session is built and before Start, then read the list at the end.
            GameEntry.Event.Subscribe(BattleFailedEvent.EventId, (sender, e) => failures.Add(((BattleFailedEvent)e).Type));
            return failures;
        }

        [Fact]
        public void ASwipeAcrossTheShapeCutsItAndUsesASlice()
        {
            // SaveTutorialsDone runs inside the constructor after the new data folder is set and
            // before the scene is built, so the game starts on that save.
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(2);
                game.Run("click Start");
                // Measured after Start, so the baseline is the battle's shape and the later
                // comparisons are against it.
                float area = GameSession.ShapeArea();
                Assert.Equal(5, Logic.Battle.GameBattleRemainSliceTimes.Value);

                // A swipe that misses the shape changes nothing.
                game.Run("swipe -5 5 5 5");
                Assert.Equal(area, GameSession.ShapeArea());

                game.Run("swipe -5 2.5 5 2.5");
                // The cut at y 2.5 must leave eleven twelfths of the area, to two decimal places
                // (an area of 12 would become 11), and spend one of the five slices.
                Assert.Equal(area * 11 / 12, GameSession.ShapeArea(), 2);
                Assert.Equal(4, Logic.Battle.GameBattleRemainSliceTimes.Value);
            }
        }

        // The lose rule: a swipe touching a dart that may not be cut.

        [Fact]
        public void ASwipeAcrossADartThatMayNotBeCutEndsTheBattleLost()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                List<BattleFailedEvent.FailedType> failures = Failures();
                game.EnterLevel(2);
                game.Run("click Start");
                game.Run(SwipeOver(Darts().Single()));

                // The touch moves the battle to Battle_PreEnd at once and shows a DeadDart tip,
                // but the failure event is only checked after the three-second wait, when it must
                // have fired exactly once with type SliceObject.
                Assert.Equal(BattleState.Battle_PreEnd, State());
                Assert.Equal(TipsType.DeadDart, Contexts.sharedInstance.gameInfo.GetGroup(GameInfoMatcher.GameTips).GetSingleEntity().gameTips.TipInfo.ShowType);
                game.Run("wait 3");
                Assert.Equal(new[] { BattleFailedEvent.FailedType.SliceObject }, failures);
            }
        }

        [Fact]
        public void WithAShieldHeldASwipeAcrossADartBreaksTheShieldInstead()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                List<BattleFailedEvent.FailedType> failures = Failures();
                game.EnterLevel(2);
                game.Run("click Start");
                // Item 1 is released straight into the battle; after 0.1 s it counts as one shield
                // held.
                Logic.Battle.ReleaseItem(1);
                game.Run("wait 0.1");
                Assert.Equal(1, Contexts.sharedInstance.gameInfo.itemShield.Count);

                // The same touch that loses the battle without a shield now spends the shield
                // instead: after three seconds the battle still runs and no failure event has
                // fired.
                game.Run(SwipeOver(Darts().Single()));
                game.Run("wait 3");
                Assert.Equal(0, Contexts.sharedInstance.gameInfo.itemShield.Count);
                Assert.Equal(BattleState.Battle_Running, State());
                Assert.Empty(failures);
            }
        }

        [Fact]
        public void AnObstacleHurtsASwipeOnlyWhileItIsRedAndAShieldTakesTheFirstHurt()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // The obstacle, from (-0.6, 1.3) to (0.6, 1.7), is white for 2 s, then red for 1 s.
                game.EnterLevel(15);
                game.Run("click Start");
                GameEntity obstacle = Game.GetGroup(GameMatcher.ShapeHurt).GetSingleEntity();
                // Polls in 0.05 s steps until the obstacle shows the wanted status, so each swipe
                // lands in the intended colour phase whatever the timing after Start.
                void WaitFor(ObstacleStatus status)
                {
                    while (obstacle.shapeHurt.Status != status) game.Run("wait 0.05");
                }
                // Lies inside the obstacle's rectangle: x from -0.5 to 0.5 is within -0.6 to 0.6,
                // and y 1.5 is within 1.3 to 1.7.
                string across = "swipe -0.5 1.5 0.5 1.5";

                WaitFor(ObstacleStatus.Normal);
                game.Run(across);
                Assert.Equal(BattleState.Battle_Running, State());

                // The shield is taken before the red phase; the first red swipe uses it up, and
                // the second, with no wait between, finds none and ends the battle.
                Logic.Battle.ReleaseItem(1);
                WaitFor(ObstacleStatus.Hurt);
                game.Run(across);
                Assert.Equal(0, Contexts.sharedInstance.gameInfo.itemShield.Count);
                Assert.Equal(BattleState.Battle_Running, State());

                game.Run(across);
                Assert.Equal(BattleState.Battle_PreEnd, State());
            }
        }

        // The dart kinds.

        [Fact]
        public void ADoomDartTurnsRedAfterItsTimeThenExplodesIntoItsChildren()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // Timed from Start: at 4.5 s the doom dart is still Normal, at 5.5 s it shows
                // Explode, and at 6.5 s only three darts of table id 6 remain, the doom dart no
                // longer among them.
                game.EnterLevel(4);
                game.Run("click Start", "wait 4.5");
                Assert.Equal(DoomDartStatus.Normal, Darts().Single().dartDoom.Status);

                game.Run("wait 1");
                Assert.Equal(DoomDartStatus.Explode, Darts().Single().dartDoom.Status);

                game.Run("wait 1");
                Assert.Equal(new[] { 6, 6, 6 }, Darts().Select(dart => dart.dartInfo.TableID));
            }
        }

        [Fact]
        public void ADartIsDrawnUpsideDownExactlyWhileItMovesLeft()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // Level 2's dart bounces round its box from 45 degrees: up-left and down-left runs follow each other.
                game.EnterLevel(2);
                game.Run("click Start");
                GameEntity dart = Darts().Single();
                // The single DartView under any scene root; Single fails if none or several are
                // found.
                Transform view = Engine.SceneRoots.SelectMany(root => root.GetComponentsInChildren<DartView>()).Single().transform;
                // Eighty steps of 0.1 s cover 8 s of bouncing, and at each step the view's y scale
                // must be negative exactly when the dart's x velocity is.
                for (int i = 0; i < 80; i++)
                {
                    game.Run("wait 0.1");
                    Assert.Equal(dart.velocity.Value.x < 0, view.localScale.y < 0);
                }
            }
        }

        [Fact]
        public void ADragonsChildrenFollowItWithinTheirDistance()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(7);
                game.Run("click Start");
                // Start positions are keyed by entity so each child can be compared with where it
                // began.
                Dictionary<GameEntity, Vector2> start = Darts().ToDictionary(dart => dart, dart => dart.position.Position);
                Assert.Equal(3, start.Count);

                game.Run("wait 3");
                GameEntity[] children = Darts().Where(dart => dart.hasDartDragonChild).ToArray();
                Assert.Equal(2, children.Length);
                foreach (GameEntity child in children)
                {
                    // The mother is found through the ID index, using the ID stored on the child.
                    GameEntity mother = Game.GetEntityWithID(child.dartDragonChild.MotherComponentID);
                    // Each child must stay within its own Distance of the mother, with 0.001 slack
                    // for float error, and must have moved over one unit, so a child that stands
                    // still cannot pass.
                    Assert.True(Vector2.Distance(mother.position.Position, child.position.Position) <= child.dartDragonChild.Distance + 1e-3f);
                    Assert.True(Vector2.Distance(start[child], child.position.Position) > 1);
                }
            }
        }

        [Fact]
        public void AFissionDartSplitsThenCallsItsChildrenBack()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(9);
                game.Run("click Start", "wait 3.5");
                Assert.Single(Darts());

                // FissionTime 4, then a child each 0.5 s.
                game.Run("wait 1.7");
                // At 5.2 s the mother (table id 10) shows Fissioned, and exactly three darts of
                // table id 8 name her ID as their mother.
                GameEntity mother = Darts().Single(dart => dart.dartInfo.TableID == 10);
                Assert.Equal(FissionDartStatus.Fissioned, mother.dartFission.Status);
                Assert.Equal(3, Darts().Count(dart => dart.dartInfo.TableID == 8 && dart.dartFissionChild.MotherComponentID == mother.iD.ID));

                // RecoveryTime 4, then the children fly back into her.
                for (int i = 0; i < 30 && mother.dartFission.Status != FissionDartStatus.Normal; i++)
                {
                    game.Run("wait 0.5");
                }
                // After waiting in 0.5 s steps, at most 30 of them (15 s), until the mother is
                // Normal again, she must be the only dart and the same entity object as before.
                Assert.Same(mother, Darts().Single());
                Assert.Equal(FissionDartStatus.Normal, mother.dartFission.Status);
            }
        }

        [Fact]
        public void TheBambooItemTurnsDartsIntoBambooDartsThatACutMayCross()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(36);
                game.Run("click Start");
                Logic.Battle.ReleaseItem(4);
                game.Run("wait 0.1");
                // Item 4 converts every dart on level 36: both must be bamboo darts of table id 4.
                Assert.All(Darts(), dart => Assert.True(dart.isToBamboo && dart.dartInfo.TableID == 4));
                Assert.Equal(2, Darts().Length);

                float area = GameSession.ShapeArea();
                GameEntity cut = Darts()[0];
                // The swipe along the first dart's own path crosses it: the battle must keep
                // running, the shape must shrink, and that dart must leave the dart group.
                game.Run(SwipeAlong(cut));
                Assert.Equal(BattleState.Battle_Running, State());
                Assert.True(GameSession.ShapeArea() < area);
                Assert.DoesNotContain(cut, Darts());
            }
        }

        [Fact]
        public void TheFreezeItemStopsADartAndACutMayCrossIt()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(2);
                game.Run("click Start");
                Logic.Battle.ReleaseItem(7);
                game.Run("wait 0.1");
                GameEntity dart = Darts().Single();
                Assert.True(dart.isDartFrozen);
                Vector2 p = dart.position.Position;
                game.Run("wait 1");
                // Compared exactly after one second, so any drift of the frozen dart fails the
                // test.
                Assert.Equal(p, dart.position.Position);

                float area = GameSession.ShapeArea();
                // A vertical cut from y 5 to y -5, passing 0.15 to the right of the frozen dart,
                // must cut rather than lose and must spend one of the five slices.
                game.Run(Swipe(new Vector2(p.x + 0.15f, 5), new Vector2(p.x + 0.15f, -5)));
                Assert.Equal(BattleState.Battle_Running, State());
                Assert.True(GameSession.ShapeArea() < area);
                Assert.Equal(4, Logic.Battle.GameBattleRemainSliceTimes.Value);
            }
        }

        [Fact]
        public void APathDartReadsItsPathOnACommaLocaleAndTurnsBackFromACutEdgeAtItsEnd()
        {
            // The comma culture is set before the session, so the level data is read under it too;
            // the disposal order restores the console first and the culture last.
            using (new CommaDecimals())
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(20);
                game.Run("click Start");
                GameEntity dart = Darts().Single();
                // The path must parse to (-1.8, -1.5) and (1.8, -1.5), just as it would with dot
                // decimals.
                Assert.Equal(new[] { new Vector2(-1.8f, -1.5f), new Vector2(1.8f, -1.5f) }, dart.pathMove.Path);

                // A finger in along the line x - y = 3.65, round the dart's end (1.8, -1.5), held inside by the
                // bottom edge; it leaves as the dart reaches that end (the game reads it a frame later, as the
                // dart turns back there), so the new edge passes 0.25 from it.
                void Finger(float x, float y)
                {
                    // Each call presses the pointer at a world point, turned into screen
                    // coordinates by the main camera, and advances exactly one frame.
                    Input.SetPointer(true, Camera.main.WorldToScreenPoint(new Vector3(x, y)));
                    Engine.Frame();
                }
                Finger(3.3f, -0.35f);
                Finger(2.9f, -0.75f);
                Finger(2.4f, -1.8f);
                Finger(1.5f, -2.6f);
                Finger(0.85f, -2.8f);
                // Holds the finger still, frame by frame, until the dart sits exactly on its path
                // end; the area is measured just before the finger leaves.
                while (dart.position.Position != dart.pathMove.Path[1])
                {
                    Finger(0.85f, -2.8f);
                }
                float area = GameSession.ShapeArea();
                // Two frames at the exit point, then the release at the same point, finish the
                // stroke.
                Finger(0.35f, -3.3f);
                Finger(0.35f, -3.3f);
                Input.SetPointer(false, Camera.main.WorldToScreenPoint(new Vector3(0.35f, -3.3f)));
                game.Run("wait 1");
                Assert.True(GameSession.ShapeArea() < area);
                Assert.DoesNotContain("Exception", game.Output);
                Assert.Equal(BattleState.Battle_Running, State());
                // Status To together with x below 0 shows the dart left its end at x 1.8 and
                // turned back along the path.
                Assert.Equal(MoveFromToStatus.To, dart.pathMove.Status);
                Assert.True(dart.position.Position.x < 0);
            }
        }

        [Fact]
        public void TheCameraShakesAroundWhereItRestsAndAShakeAfterAResetHasItsOwnStrengthAndTime()
        {
            // A bare engine and a lone camera object resting at (2, 3, -10), with no GameSession.
            Engine.Reset();
            var camera = new GameObject("Camera");
            Vector3 rest = new Vector3(2, 3, -10);
            camera.transform.position = rest;
            Shake shake = camera.AddComponent<Shake>();
            // With strength 1, the camera must stay within 1 unit of rest over six frames.
            shake.StartShake(1f, 1f);
            for (int i = 0; i < 6; i++)
            {
                Engine.Frame();
                Assert.True(Vector3.Distance(rest, camera.transform.position) <= 1f);
            }

            // Reset puts the camera exactly back at rest; the next shake, strength 0.1 for 0.2 s,
            // must stay within 0.1, so nothing carries over from the first shake.
            shake.Reset();
            Assert.Equal(rest, camera.transform.position);
            shake.StartShake(0.1f, 0.2f);
            for (int i = 0; i < 6; i++)
            {
                Engine.Frame();
                Assert.True(Vector3.Distance(rest, camera.transform.position) <= 0.1f);
            }
            // Running 0.3 s, past the 0.2 s shake time, must leave the camera exactly at rest.
            Engine.Run(0.3f);
            Assert.Equal(rest, camera.transform.position);
        }

        // What a cut must spare.

        [Fact]
        public void AnObstacleOnTheWayStopsACut()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1, 11)))
            {
                game.EnterLevel(11);
                game.Run("click Start");
                float area = GameSession.ShapeArea();

                // The obstacle is the square from (1, 1) to (2, 2).
                game.Run("swipe -5 1.5 5 1.5");
                // The swipe at y 1.5 crosses the obstacle square, so the area stays and no slice
                // is spent; at y 2.5 the swipe passes above the obstacle and cuts.
                Assert.Equal(area, GameSession.ShapeArea());
                Assert.Equal(5, Logic.Battle.GameBattleRemainSliceTimes.Value);

                game.Run("swipe -5 2.5 5 2.5");
                Assert.True(GameSession.ShapeArea() < area);
            }
        }

        [Fact]
        public void ACutWithDartsOnBothSidesIsRefusedWithAWarningLine()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // The darts start at (0, -0.5) and (1, 1).
                game.EnterLevel(3);
                game.Run("click Start");
                float area = GameSession.ShapeArea();
                // y 0.3 lies between the darts at y -0.5 and y 1, so one dart is on each side: the
                // area must stay, and an active object named Dashline must exist under some scene
                // root.
                game.Run("swipe -5 0.3 5 0.3");
                Assert.Equal(area, GameSession.ShapeArea());
                Assert.Contains(Engine.SceneRoots.SelectMany(root => root.GetComponentsInChildren<Transform>()), t => t.name == "Dashline" && t.gameObject.activeInHierarchy);
            }
        }

        [Fact]
        public void AnElectricLineBreaksWhenACutTakesBothItsPostsAndStopsNoCut()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                // The posts stand at (-1.8, 1) and (1.8, 1), the dart below them.
                game.EnterLevel(29);
                game.Run("click Start");
                float area = GameSession.ShapeArea();
                // y 0.5 runs under both posts at y 1 and above the dart, so the piece holding both
                // posts is cut off, and the electric entity and every pod entity go with it.
                game.Run("swipe -5 0.5 5 0.5");
                Assert.True(GameSession.ShapeArea() < area);
                Assert.Empty(Game.GetGroup(GameMatcher.Electric).GetEntities());
                Assert.DoesNotContain(Game.GetEntities(), entity => entity.hasElectricPod);
                game.Run("wait 0.1");
                // A further 0.1 s of play after the line is removed must print no exception.
                Assert.DoesNotContain("Exception", game.Output);
            }

            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(29);
                game.Run("click Start");
                float area = GameSession.ShapeArea();
                // A vertical cut at x -1 takes only the post at x -1.8: the cut still goes
                // through, and the one electric line remains.
                game.Run("swipe -1 5 -1 -5");
                Assert.True(GameSession.ShapeArea() < area);
                Assert.Single(Game.GetGroup(GameMatcher.Electric).GetEntities());
            }
        }
    }
}
