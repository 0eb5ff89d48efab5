using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>A piece falling into its cell, either from higher on the board or from above it.</summary>
    class NewBlock
    {
        /// <summary>Per column, how many new pieces wait above the board, so each starts above the last.</summary>
        public static int[] _gap = new int[10];
        readonly string name;
        readonly int row;
        readonly int col;
        float y;
        float speed;

        public NewBlock(string name, int row, int col, float startY)
        {
            this.name = name;
            this.row = row;
            this.col = col;
            y = startY;
        }

        /// <summary>remove is this piece's place in GamePlay's _list_of_new_created_blocks, which it leaves on landing.</summary>
        public void Update(int remove)
        {
            speed += 1f;
            y += speed;
            if (y >= GamePlay.upperGap + row * GamePlay.imageHeight)
            {
                GamePlay.Instance._matrix[row, col] = name;
                GamePlay.Instance._list_of_new_created_blocks.RemoveAt(remove);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece(name, new Vector2(GamePlay.leftGap + col * GamePlay.imageWidth + GamePlay.imageWidth / 2, y + GamePlay.imageHeight / 2), 1f);
        }
    }
}
