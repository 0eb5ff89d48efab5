/*
 * Gives the test classes one way to reach a playable level and to set and read its board.
 * StartLevel walks the path a player takes: main page, map, level popup, Play, then the goal
 * banner. Before that, it forces LevelNumber and the level's stars. Board, Cell, BoardWhen and
 * Goals then work on GamePlay.Instance through game.Run, so each read or write happens on the game
 * thread between frames.
 */
using System.Linq;
using System.Reflection;
using Shared;
using Toy_Blast.Code_Files;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>Starts levels the way the map does and sets up boards to play on.</summary>
    public abstract class LevelTestBase
    {
        protected readonly GameFixture game;

        protected LevelTestBase(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Read anew on each use rather than stored, so it always gives the current
        /// GamePlay.Instance.
        /// </summary>
        internal static GamePlay Level => GamePlay.Instance;

        /// <summary>Opens map level n's popup (as the map's checkTapping does), presses Play and lets the goal banner go.</summary>
        protected void StartLevel(int level, bool[] boosters = null, bool waitForTouch = true)
        {
            game.Run(() =>
            {
                LevelPage.Instance.isPlayScreen = false;
                MainPage.LevelNumber = level;
                // Setting LevelNumber to the level makes it the highest open one. Its stars start
                // at 0, so a fact sees only the stars its own play earns; the index is level - 1
                // because the list starts at level 1.
                MainPage.Instance.adventure_starList_[level - 1] = 0;
            });
            game.OpenMap();
            game.Run(() => LevelPage.Instance.calculateLevel = level);
            game.Run(() => typeof(LevelPage).GetMethod("Call_Play_Screen", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(LevelPage.Instance, new object[] { level }));
            // Call_Play_Screen is private and is invoked by reflection; the 100 frames that follow
            // let the popup finish opening before Play is pressed.
            game.Frames(100);
            if (boosters != null)
            {
                // Boosters are copied in before Play, element by element from index 0, so the
                // array can't be longer than selected_power.
                game.Run(() => boosters.CopyTo(LevelPage.Instance.selected_power, 0));
            }
            game.Tap(240, 600);
            Assert.Same(GamePlay.Instance, game.Screen);
            if (waitForTouch)
            {
                // Once the banner is tapped away, touch gets up to 200 frames to come on.
                game.Tap(240, 400);
                Assert.True(game.WaitUntil(() => Level.canDetectTouch, 200));
            }
        }

        /// <summary>A board of cubes 1 and 2 where no two side by side match, then the given cells set.</summary>
        protected void Board(params (int row, int col, string piece)[] cells)
        {
            game.Run(() =>
            {
                for (int i = 0; i < Level.rows; i++)
                {
                    for (int j = 0; j < Level.cols; j++)
                    {
                        // (i + j) % 2 + 1 alternates 1 and 2: for example (0,0) is Move_Block1 and
                        // (0,1) and (1,0) are Move_Block2. No two side-by-side cells match, so
                        // there is no group until cells are given.
                        Level._matrix[i, j] = "Move_Block" + ((i + j) % 2 + 1);
                    }
                }
                foreach (var cell in cells)
                {
                    // Cells are written in order, so a cell named twice keeps its last piece.
                    Level._matrix[cell.row, cell.col] = cell.piece;
                }
            });
        }

        protected void TapCell(int row, int col)
        {
            // Column gives x and row gives y. Cell (row 1, col 2) is tapped at (leftGap + 2 *
            // imageWidth + 25, upperGap + imageHeight + 25), 25 pixels in from the cell's corner.
            game.Tap(GamePlay.leftGap + col * GamePlay.imageWidth + 25, GamePlay.upperGap + row * GamePlay.imageHeight + 25);
        }

        protected string Cell(int row, int col)
        {
            return game.Run(() => Level._matrix[row, col]);
        }

        protected void WaitForTouch()
        {
            // Waits up to 400 frames for touch to be on and the new-block list to be empty, so the
            // board has settled before the next step.
            Assert.True(game.WaitUntil(() => Level.canDetectTouch && Level._list_of_new_created_blocks.Count == 0, 400));
        }

        /// <summary>The board's cells, row by row, in the first frame the condition holds.</summary>
        protected string[] BoardWhen(System.Func<bool> condition)
        {
            string[] board = null;
            Assert.True(game.WaitUntil(() =>
            {
                // The snapshot is taken in the same game-thread call that checks the condition, so
                // it shows that very frame. A rectangular array enumerates row by row, so index k
                // is row k / cols and column k % cols.
                board = condition() ? Level._matrix.Cast<string>().ToArray() : null;
                return board != null;
            }, 200));
            return board;
        }

        protected int[] Goals()
        {
            // Counts follow the order of _list_of_target, so index 0 is the first goal.
            return game.Run(() => Level._list_of_target.Select(target => target.count).ToArray());
        }
    }
}
