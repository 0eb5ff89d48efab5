/*
 * Checks the board rules of a running level. Each fact starts a level through LevelTestBase and
 * lays pieces with Board over a two-colour checkerboard. It then taps cells and reads GamePlay's
 * state on the game thread through game.Run. Clearing, falling and refilling take frames after a
 * tap, so several facts wait frame by frame with WaitUntil, BoardWhen or WaitForTouch before they
 * assert.
 */
using System.Linq;
using Toy_Blast.Code_Files;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class BoardTests : LevelTestBase
    {
        public BoardTests(GameFixture game) : base(game)
        {
        }

        /// <summary>
        /// True when no cell holds the empty string, which the facts below expect of a cell that
        /// has been cleared and not yet refilled.
        /// </summary>
        bool BoardFull()
        {
            return game.Run(() => Level._matrix.Cast<string>().All(cell => cell != ""));
        }

        [Fact]
        public void GroupIsTheConnectedCubesOfOneColourOnly()
        {
            StartLevel(2);
            // Against the checkerboard of Move_Block1 and Move_Block2, the cubes at (0,0), (0,1)
            // and (1,1) touch side by side. (2,0) meets (1,1) only at a corner and (3,3) stands
            // alone, so the expected group is 3: corners don't join a group.
            Board((0, 0, "Move_Block3"), (0, 1, "Move_Block3"), (1, 1, "Move_Block3"), (2, 0, "Move_Block3"), (3, 3, "Move_Block3"));
            Assert.Equal(3, game.Run(() => Level.FindGroup(0, 0).Count));
        }

        [Fact]
        public void SingleCubeCostsNothingAndAGroupCostsAMoveAndCountsItsGoalDown()
        {
            StartLevel(2);
            Board((0, 0, "Move_Block3"), (0, 1, "Move_Block3"), (0, 2, "Move_Block3"), (5, 5, "Move_Block3"));
            // Every neighbour of (5,5) is Move_Block2, so this is a lone cube and the move count
            // must stay at level 2's starting 25.
            TapCell(5, 5);
            Assert.Equal(25, game.Run(() => Level.moves));
            Assert.Equal("Move_Block3", Cell(5, 5));
            TapCell(0, 1);
            Assert.Equal(24, game.Run(() => Level.moves));
            WaitForTouch();
            Assert.True(game.WaitUntil(() => Level._listOfCollect.Count == 0, 200));
            // The three Move_Block3 cubes should take the first goal down by three, to 17, while
            // the second goal stays at 20.
            Assert.Equal(new[] { 17, 20 }, Goals());
            Assert.True(BoardFull());
        }

        [Fact]
        public void GroupSizeChoosesTheSpecial()
        {
            // Five or six cubes give a rocket of either direction, seven or eight a bomb and nine
            // the colour blast. The seven Move_Block4 cubes in row 0 should leave a bomb in the
            // tapped cell.
            Assert.Contains(GamePlay.SpecialFor(5), new[] { "Move_Row_Blast", "Move_Col_Blast" });
            Assert.Contains(GamePlay.SpecialFor(6), new[] { "Move_Row_Blast", "Move_Col_Blast" });
            Assert.Equal("Move_Bomb_Blast", GamePlay.SpecialFor(7));
            Assert.Equal("Move_Bomb_Blast", GamePlay.SpecialFor(8));
            Assert.Equal("Move_Color_Blast", GamePlay.SpecialFor(9));
            StartLevel(2);
            Board((0, 0, "Move_Block4"), (0, 1, "Move_Block4"), (0, 2, "Move_Block4"), (0, 3, "Move_Block4"), (0, 4, "Move_Block4"), (0, 5, "Move_Block4"), (0, 6, "Move_Block4"));
            TapCell(0, 0);
            Assert.Equal("Move_Bomb_Blast", Cell(0, 0));
        }

        [Fact]
        public void RocketClearsExactlyItsRowThenTheBoardRefills()
        {
            StartLevel(2);
            Board((4, 4, "Move_Row_Blast"));
            string[] before = game.Run(() => Level._matrix.Cast<string>().ToArray());
            TapCell(4, 4);
            Assert.Equal(24, game.Run(() => Level.moves));
            string[] after = BoardWhen(() => Level._listOfRotor.Count == 0);
            for (int k = 0; k < after.Length; k++)
            {
                // The grid enumerates row by row over 9 columns, so k / 9 == 4 picks row 4. Only
                // the rocket's row may be empty, and every other cell must match its value from
                // before the tap, in the first frame the rotor list is empty.
                Assert.Equal(k / 9 == 4 ? "" : before[k], after[k]);
            }
            WaitForTouch();
            Assert.True(BoardFull());
        }

        [Fact]
        public void BombClearsItsNeighboursAndFiresASpecialItHits()
        {
            StartLevel(2);
            Board((4, 4, "Move_Bomb_Blast"), (5, 5, "Move_Col_Blast"));
            TapCell(4, 4);
            string[] board = BoardWhen(() => Level._listOfRotor.Count == 0);
            for (int i = 0; i < 9; i++)
            {
                // (5,5) is the bomb's corner neighbour, so the bomb reaches it and its column
                // rocket must empty all of column 5, index i * 9 + 5.
                Assert.Equal("", board[i * 9 + 5]);
            }
            // (3,3) is one diagonal step away and must be cleared, while (3,2) is two columns off
            // and must remain, so the bomb reaches only the 3 by 3 square around it.
            Assert.Equal("", board[3 * 9 + 3]);
            Assert.NotEqual("", board[3 * 9 + 2]);
        }

        [Fact]
        public void BoardWithNoGroupIsShuffledIntoOneWithAGroup()
        {
            StartLevel(2);
            // With no cells given, the board is a pure checkerboard with no group, so the
            // availability check should start a shuffle that blocks touch until it ends.
            Board();
            game.Run(() => Level.is_Match_Available());
            Assert.False(game.Run(() => Level.canDetectTouch));
            WaitForTouch();
            Assert.True(game.Run(() => Level._list_of_swap_elements.Count == 0 && Enumerable.Range(0, 81).Any(k => Level.FindGroup(k / 9, k % 9).Count >= 2)));
            // A 9 by 9 checkerboard has 41 cells with even i + j, so it holds 41 Move_Block1 and
            // 40 Move_Block2. The same counts after the shuffle mean pieces were only moved, not
            // replaced.
            Assert.Equal(new[] { 41, 40 }, game.Run(() => Level._matrix.Cast<string>().GroupBy(c => c).OrderBy(g => g.Key).Select(g => g.Count()).ToArray()));
        }
    }
}
