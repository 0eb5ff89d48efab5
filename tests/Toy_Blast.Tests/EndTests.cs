/*
 * Checks how a level ends: stars from the moves left, a win on the highest open level or an older
 * one, a win on the last move, a loss when moves run out, and level 1's help group. Most facts set
 * the goals directly so that a single tap wins, then follow the end screens frame by frame. Where
 * saving matters, they reload the database with LoadGameData before reading MainPage's level
 * number and star list.
 */
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class EndTests : LevelTestBase
    {
        public EndTests(GameFixture game) : base(game)
        {
        }

        /// <summary>Level 2 with 3 blue cubes left to collect, which the group at the top left gives.</summary>
        void OneGroupFromWinning()
        {
            StartLevel(2);
            Board((0, 0, "Move_Block3"), (0, 1, "Move_Block3"), (0, 2, "Move_Block3"));
            game.Run(() =>
            {
                // Goal 0 is the one Move_Block3 cubes count down, as BoardTests expects, so 3
                // there and 0 on goal 1 leave the top-left group of three as the last thing
                // needed.
                Level._list_of_target[0].count = 3;
                Level._list_of_target[1].count = 0;
            });
        }

        [Fact]
        public void StarsComeFromTheMovesLeft()
        {
            // For a 25-move level, the expected star counts change between 12 and 13 moves left
            // and between 6 and 7; each pair sits on either side of one of those edges.
            Assert.Equal(3, GamePlay.StarsFor(13, 25));
            Assert.Equal(2, GamePlay.StarsFor(12, 25));
            Assert.Equal(2, GamePlay.StarsFor(7, 25));
            Assert.Equal(1, GamePlay.StarsFor(6, 25));
        }

        [Fact]
        public void WinOnTheHighestLevelSavesStarsOpensTheNextAndSkipsTheBonus()
        {
            OneGroupFromWinning();
            TapCell(0, 0);
            Assert.True(game.WaitUntil(() => Level.level_end_state == 1, 200));
            // Level 2 starts with 25 moves and the tap spends one, and 24 of 25 is above the
            // 13-move edge, so three stars are expected.
            Assert.Equal(3, game.Run(() => Level.win_stars));
            Assert.True(game.WaitUntil(() => Level._listOfJumping.Count > 0, 200));
            // The tap comes only once _listOfJumping has entries, and the map must then appear
            // within 20 frames.
            game.Tap(240, 400);
            Assert.True(game.WaitUntil(() => game.Screen == LevelPage.Instance, 20));
            // StartLevel set LevelNumber to 2, so winning level 2 should raise it to 3 and mark
            // that as the highest open level.
            Assert.Equal(3, game.Run(() => MainPage.LevelNumber));
            Assert.True(LevelPage.isMaxOpenLevel);
            // Reading the database back must give the same level number and the three stars saved
            // at index 1, which is level 2.
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.Equal(3, game.Run(() => MainPage.LevelNumber));
            Assert.Equal(3, game.Run(() => MainPage.Instance.adventure_starList_[1]));
        }

        [Fact]
        public void MovesBonusThrowsEveryMoveLeftThenReturnsToTheMap()
        {
            OneGroupFromWinning();
            // Eight moves less the one the tap spends leaves 7, which StarsFor turns into 2 stars.
            // The bonus should then use every move left, down to 0, and reach the map without a
            // tap, hence the 1000-frame wait.
            game.Run(() => Level.moves = 8);
            TapCell(0, 0);
            Assert.True(game.WaitUntil(() => game.Screen == LevelPage.Instance, 1000));
            Assert.Equal(0, game.Run(() => Level.moves));
            Assert.Equal(2, game.Run(() => MainPage.Instance.adventure_starList_[1]));
        }

        [Fact]
        public void WinOnTheLastMoveReturnsToTheMapWithoutATap()
        {
            StartLevel(1);
            string help = game.Run(() => Level.help_block_value_string);
            // Level 1's help colour makes the pair at (0,0) and (0,1) a group the level accepts;
            // goal 0 is set to that colour with two left.
            Board((0, 0, help), (0, 1, help));
            game.Run(() =>
            {
                // With a single move, the winning tap is also the last one.
                Level.moves = 1;
                Level._list_of_target[0]._name = help;
                Level._list_of_target[0].count = 2;
                Level._list_of_target[1].count = 0;
            });
            TapCell(0, 0);
            Assert.True(game.WaitUntil(() => game.Screen == LevelPage.Instance, 400));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.Equal(2, game.Run(() => MainPage.LevelNumber));
            // Winning with 0 moves left earns one star for level 1, and the saved level number
            // rises from 1 to 2.
            Assert.Equal(1, game.Run(() => MainPage.Instance.adventure_starList_[0]));
        }

        [Fact]
        public void WinOnAnOlderLevelOpensNoNewLevel()
        {
            OneGroupFromWinning();
            // LevelNumber 10 makes a later level the highest open one, so winning level 2 must
            // leave it at 10. The map's marker should then stand right above level 10's button.
            game.Run(() => MainPage.LevelNumber = 10);
            TapCell(0, 0);
            Assert.True(game.WaitUntil(() => Level.level_end_state == 1, 200));
            Assert.True(game.WaitUntil(() => Level._listOfJumping.Count > 0, 200));
            game.Tap(240, 400);
            Assert.True(game.WaitUntil(() => game.Screen == LevelPage.Instance, 20));
            Assert.Equal(10, game.Run(() => MainPage.LevelNumber));
            Assert.False(LevelPage.isMaxOpenLevel);
            Assert.Equal(new Vector2(0, -60), game.MarkerFromLevel(10));
        }

        [Fact]
        public void NoWinWhileAGoalIsLeftAndFailWhenMovesRunOut()
        {
            StartLevel(2);
            Board((0, 0, "Move_Block3"), (0, 1, "Move_Block3"));
            game.Run(() => Level.moves = 1);
            TapCell(0, 0);
            // Two cubes take goal 0 from 20 to 18 and spend the only move, so the level should end
            // in state 2 with that goal unmet.
            Assert.True(game.WaitUntil(() => Level.level_end_state == 2, 200));
            Assert.Equal(new[] { 18, 20 }, Goals());
            game.Tap(240, 400);
            Assert.True(game.WaitUntil(() => game.Screen == LevelPage.Instance, 20));
            Assert.Equal(2, game.Run(() => MainPage.LevelNumber));
            // StartLevel reset level 2's stars to 0, and the loss must leave them at 0.
            Assert.Equal(0, game.Run(() => MainPage.Instance.adventure_starList_[1]));
        }

        [Fact]
        public void LevelOneHelpTakesOnlyItsGroupThenEnds()
        {
            // With waitForTouch false the goal banner stays up, so the fact taps it away itself
            // and waits until the help colour has been chosen.
            StartLevel(1, waitForTouch: false);
            game.Tap(240, 400);
            Assert.True(game.WaitUntil(() => Level.canDetectTouch && Level.help_block_value_string != "", 200));
            string help = game.Run(() => Level.help_block_value_string);
            // The second pair takes whichever of Move_Block3 and Move_Block4 differs from the help
            // colour, and the checkerboard around each pair keeps it a group of exactly two.
            string other = help == "Move_Block3" ? "Move_Block4" : "Move_Block3";
            Board((0, 0, help), (0, 1, help), (7, 6, other), (7, 7, other));
            TapCell(7, 7);
            // Tapping the group that isn't the help one must cost no move, leaving level 1's 20.
            Assert.Equal(20, game.Run(() => Level.moves));
            TapCell(0, 0);
            // The help group then costs one move, and once the board settles the help colour must
            // be cleared.
            Assert.Equal(19, game.Run(() => Level.moves));
            WaitForTouch();
            Assert.Equal("", game.Run(() => Level.help_block_value_string));
        }
    }
}
