/*
 * Checks that the Play button on the main page opens the level map, and that dragging scrolls the
 * map until it stops at its bottom edge.
 */
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void PlayButtonOpensTheLevelMap()
        {
            game.Run(() => game.Manager.setCurrentScreen(MainPage.Instance, false, false));
            game.Tap(240, 540);
            Assert.Same(LevelPage.Instance, game.Screen);
        }

        [Fact]
        public void DraggingDownScrollsTheMapAndStopsAtItsBottom()
        {
            game.OpenMap();
            game.Drag(240, 200, 500);
            // A downward drag raises CurrentYCord above 200.
            Assert.True(game.Run(() => LevelPage.Instance.CurrentYCord) > 200);
            game.Drag(240, 600, 100);
            game.Drag(240, 600, 100);
            // Two upward drags are clamped at the bottom, leaving CurrentYCord at 0.
            Assert.Equal(0, game.Run(() => LevelPage.Instance.CurrentYCord));
        }
    }
}
