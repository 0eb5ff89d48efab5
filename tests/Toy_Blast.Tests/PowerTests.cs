/*
 * Tests the in-game powers on level 2 of the test board: the hammer, the row and column rockets,
 * the crystal and the cube changer. Also covered are opening the purchase screen when a power has
 * no uses left and the free-use video. SelectPower starts the level, lays out any given cells,
 * gives every power two uses and taps that power's button. The checks then cover the cells cleared
 * or changed, the uses spent and saved, and the move count, which stays untouched.
 */
using System.Linq;
using DBHelper;
using Shared;
using Toy_Blast.Code_Files;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class PowerTests : LevelTestBase
    {
        public PowerTests(GameFixture game) : base(game)
        {
        }

        /// <summary>Level 2 on the test board with two uses of each power, the power's button tapped.</summary>
        void SelectPower(int power, params (int row, int col, string piece)[] cells)
        {
            StartLevel(2);
            Board(cells);
            // Every entry of MainPage._power_count is set to 2 after the board is laid out, so
            // each test starts with two uses of whichever power it picks.
            game.Run(() => System.Array.Fill(MainPage._power_count, 2));
            // Power buttons sit 77 apart from x = 63: power 0 is at 63, power 2 at 217 and power 3
            // at 294, the same spots the tests tap directly.
            game.Tap(63 + power * 77, 705);
        }

        int Uses(int power)
        {
            return game.Run(() => MainPage._power_count[power]);
        }

        [Fact]
        public void HammerClearsTheTappedCubeOnlyAndIsSaved()
        {
            SelectPower(0, (3, 3, "Move_Bomb_Blast"));
            Assert.Equal(0, game.Run(() => Level.power_selected));
            TapCell(3, 3);
            // Hammering a bomb blast changes nothing and spends no use, so the hammer is tapped
            // again before the next cell.
            Assert.Equal("Move_Bomb_Blast", Cell(3, 3));
            Assert.Equal(2, Uses(0));
            game.Tap(63, 705);
            TapCell(4, 4);
            Assert.Equal("", Cell(4, 4));
            // On the checkerboard board, cell (4,3) has an odd row plus column, so it holds
            // Move_Block2 and the neighbour is untouched.
            Assert.Equal("Move_Block2", Cell(4, 3));
            Assert.Equal(1, Uses(0));
            // Powers spend no moves; level 2 still has its 25.
            Assert.Equal(25, game.Run(() => Level.moves));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.Equal(1, Uses(0));
        }

        [Fact]
        public void RowAndColumnRocketsClearTheirLine()
        {
            SelectPower(1);
            TapCell(4, 2);
            string[] board = BoardWhen(() => Level._listOfRotor.Count == 0);
            // Row 4 is cleared; every other cell k keeps the checkerboard, Move_Block1 when (k / 9
            // + k % 9) is even and Move_Block2 when it is odd. For example, k = 10 is row 1, col
            // 1, giving Move_Block1.
            Assert.Equal(Enumerable.Range(0, 81).Select(k => k / 9 == 4 ? "" : "Move_Block" + ((k / 9 + k % 9) % 2 + 1)), board);
            Assert.Equal(1, Uses(1));
            // The board has to accept touches again before the next power can be selected.
            WaitForTouch();
            game.Tap(217, 705);
            TapCell(2, 6);
            board = BoardWhen(() => Level._listOfRotor.Count == 0);
            Assert.All(Enumerable.Range(0, 9), row => Assert.Equal("", board[row * 9 + 6]));
            Assert.Equal(1, Uses(2));
            Assert.Equal(25, game.Run(() => Level.moves));
        }

        [Fact]
        public void CrystalClearsEveryCubeOfTheTappedColour()
        {
            SelectPower(3, (0, 0, "Move_Block3"));
            TapCell(4, 4);
            string[] cells = BoardWhen(() => Level._list_of_color_blast.Count == 0);
            Assert.DoesNotContain("Move_Block1", cells);
            // Cell (4,4) has an even sum and holds Move_Block1, so every Move_Block1 goes, while
            // the 40 odd-sum cells of the 81 keep Move_Block2.
            Assert.Equal(40, cells.Count(cell => cell == "Move_Block2"));
            Assert.Equal(1, Uses(3));
        }

        [Fact]
        public void CubeChangerPutsTheChosenColourOnTheTappedCube()
        {
            SelectPower(4, (0, 0, "Move_Block3"), (0, 1, "Move_Block3"));
            TapCell(4, 4);
            // Tapping the cube only chooses it; the use is spent when a colour is picked.
            Assert.Equal(2, Uses(4));
            // The colour tap lands at x = 340 and turns the cube into Move_Block4.
            game.Tap(109 + 3 * 67 + 30, 705);
            Assert.Equal("Move_Block4", Cell(4, 4));
            Assert.Equal(1, Uses(4));
        }

        [Fact]
        public void PowerWithNoUsesLeftOpensItsPurchaseScreen()
        {
            StartLevel(2);
            // Power 3 gets no uses, so its button at 294 opens the purchase screen; closing it
            // returns to play with touches enabled.
            game.Run(() => MainPage._power_count[3] = 0);
            game.Tap(294, 705);
            Assert.Same(PowerAddScreen.Instance, game.Screen);
            Assert.Equal(3, game.Run(() => PowerAddScreen.Instance._selected_power));
            game.Tap(395, 195);
            Assert.Same(GamePlay.Instance, game.Screen);
            Assert.True(game.Run(() => Level.canDetectTouch));
        }

        [Fact]
        public void FreePowerVideoGivesOneUse()
        {
            StartLevel(2);
            Assert.True(game.WaitUntil(() => game.Manager.IsRewardLoaded(), 10));
            int before = game.Run(() => MainPage._power_count.Sum());
            // The video adds one use in total across all powers.
            game.Tap(448, 705);
            Assert.Equal(before + 1, game.Run(() => MainPage._power_count.Sum()));
        }
    }
}
