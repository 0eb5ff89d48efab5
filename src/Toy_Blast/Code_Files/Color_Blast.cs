using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A colour star flying from a point to a cell, where it blasts every cube of its colour (the
    /// colour is the last character of the cube names, 1 to 6).
    /// </summary>
    class Color_Blast
    {
        Vector2 position;
        readonly Vector2 goal;
        readonly string colour;
        float delay;
        /// <summary>True when a colour special fired it, false when the crystal power did.</summary>
        public readonly bool _is_power;

        public Color_Blast(Vector2 from, int row, int col, string colour, float delay, bool _is_power)
        {
            position = from;
            goal = GamePlay.Instance.CellCentre(row, col);
            this.colour = colour;
            this.delay = delay;
            this._is_power = _is_power;
        }

        /// <summary>remove is this star's place in GamePlay's _list_of_color_blast, which it leaves when it blasts.</summary>
        public void Update(int remove)
        {
            if (delay > 0)
            {
                delay -= 1 / 60f;
                return;
            }
            Vector2 way = goal - position;
            if (way.Length() > 20)
            {
                position += Vector2.Normalize(way) * 20;
                return;
            }
            GamePlay game = GamePlay.Instance;
            game._list_of_color_blast.RemoveAt(remove);
            for (int i = 0; i < game.rows; i++)
            {
                for (int j = 0; j < game.cols; j++)
                {
                    if (game._matrix[i, j] == "Move_Block" + colour)
                    {
                        game.BlastCell(i, j);
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece("Collect_Color_Blast", position, 0.8f);
        }
    }
}
