/*
 * Starts levels through the shared LevelTestBase helpers and checks the Level state right after
 * loading: board size, moves, targets and goal counts, the touch gate behind the start banner,
 * boosters placed from the map, and what the back key leaves behind.
 */
using System.Linq;
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>
    /// The "Game" collection shares one GameFixture with the other test classes, and xUnit runs a
    /// collection's tests one after another, so each test sets up the state it depends on rather
    /// than expecting a fresh game.
    /// </summary>
    [Collection("Game")]
    public class LevelStartTests : LevelTestBase
    {
        public LevelStartTests(GameFixture game) : base(game)
        {
        }

        [Fact]
        public void PlayLoadsTheLevelDataAndTouchWaitsForTheBanner()
        {
            StartLevel(2, waitForTouch: false);
            // Level 2 is expected to load as a 9 by 9 board with 25 moves and two targets of 20
            // each.
            Assert.Equal((9, 9, 25), game.Run(() => (Level.rows, Level.cols, Level.moves)));
            Assert.Equal(new[] { "Move_Block3", "Move_Block4" }, game.Run(() => Level._list_of_target.Select(t => t._name).ToArray()));
            Assert.Equal(new[] { 20, 20 }, Goals());
            // With waitForTouch false the board still refuses touches; only the tap below opens
            // it, and WaitUntil allows a bound of 120 for that.
            Assert.False(game.Run(() => Level.canDetectTouch));
            game.Tap(240, 400);
            Assert.True(game.WaitUntil(() => Level.canDetectTouch, 120));
        }

        [Fact]
        public void MapLevelsRepeatTheTableUpToTheLastLevel()
        {
            StartLevel(25);
            // Level 25 gives 30 moves and four targets, while valid_levels holds 1140 entries and
            // the last one is 5.
            Assert.Equal((9, 9, 30, 4), game.Run(() => (Level.rows, Level.cols, Level.moves, Level._list_of_target.Count)));
            Assert.Equal(1140, game.Run(() => Level.valid_levels.Length));
            Assert.Equal(5, game.Run(() => Level.valid_levels[1139]));
        }

        [Fact]
        public void BoostersChosenOnTheMapAreOnTheBoard()
        {
            // One flag per booster, all three chosen.
            StartLevel(3, new[] { true, true, true });
            string[] cells = game.Run(() => Level._matrix.Cast<string>().ToArray());
            // Either orientation of the line blast is accepted.
            Assert.Contains(cells, cell => cell == "Move_Row_Blast" || cell == "Move_Col_Blast");
            Assert.Contains("Move_Bomb_Blast", cells);
            Assert.Contains("Move_Color_Blast", cells);
        }

        [Fact]
        public void BackDuringPlayReturnsToTheMapWithoutCountingTheLevel()
        {
            StartLevel(2);
            TapCell(0, 0);
            game.Run(() => game.Manager.onBackKey());
            Assert.Same(LevelPage.Instance, game.Screen);
            // LevelNumber stays 2 and star slot 1 stays 0, so leaving mid-level after a move
            // records no progress for level 2.
            Assert.Equal(2, game.Run(() => MainPage.LevelNumber));
            Assert.Equal(0, game.Run(() => MainPage.Instance.adventure_starList_[1]));
        }
    }
}
