using System.Collections.Generic;

namespace Toy_Blast.Code_Files
{
    /// <summary>The levels' data: board size, moves, colours in play and goals.</summary>
    class LevelMatrix
    {
        public static LevelMatrix Instance { get; } = new LevelMatrix();

        /// <summary>
        /// One row a level: rows, cols, moves, colours (cubes 1 to n are in play), then pairs of
        /// goal cube and count.
        /// </summary>
        static readonly int[][] levels =
        {
            new[] { 8, 8, 20, 4, 1, 10, 2, 10 },
            new[] { 9, 9, 25, 4, 3, 20, 4, 20 },
            new[] { 9, 8, 25, 5, 1, 15, 2, 15, 5, 15 },
            new[] { 8, 9, 30, 5, 2, 20, 3, 20, 4, 20 },
            new[] { 9, 9, 30, 6, 1, 15, 3, 15, 5, 15, 6, 15 },
        };

        public int Count => levels.Length;

        /// <summary>Loads level number (1-based) into GamePlay, with a new board of random cubes.</summary>
        public void Level(int number)
        {
            int[] data = levels[number - 1];
            GamePlay game = GamePlay.Instance;
            game.rows = data[0];
            game.cols = data[1];
            game.moves = data[2];
            game.level_moves = data[2];
            game.block_indexes = new List<int>();
            for (int colour = 1; colour <= data[3]; colour++)
            {
                game.block_indexes.Add(colour);
            }
            game._list_of_target.Clear();
            for (int i = 4; i < data.Length; i += 2)
            {
                game._list_of_target.Add(new Target("Move_Block" + data[i], data[i + 1]));
            }
            game.FillBoard();
        }
    }
}
