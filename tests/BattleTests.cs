using System.Linq;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        private static GameEntity MainShape()
        {
            return Contexts.sharedInstance.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity();
        }

        [Fact]
        public void ASwipeAcrossTheShapeCutsItAndUsesASlice()
        {
            using (var game = new GameSession(() => GameSession.SaveTutorialsDone(1)))
            {
                game.EnterLevel(2);
                game.Run("click Start");
                float area = iSlash.SlashMath.PolyArea(MainShape().shapeInfo.shapes);
                Assert.Equal(5, GameSlash.Logic.Battle.GameBattleRemainSliceTimes.Value);

                // A swipe that misses the shape changes nothing.
                game.Run("swipe -5 5 5 5");
                Assert.Equal(area, iSlash.SlashMath.PolyArea(MainShape().shapeInfo.shapes));

                game.Run("swipe -5 2.5 5 2.5");
                Assert.Equal(area * 11 / 12, iSlash.SlashMath.PolyArea(MainShape().shapeInfo.shapes), 2);
                Assert.Equal(4, GameSlash.Logic.Battle.GameBattleRemainSliceTimes.Value);
            }
        }
    }
}
