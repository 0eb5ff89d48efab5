using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>A bonus rocket thrown in an arc from shoot_position onto a cell, which it blasts on landing.</summary>
    class JumpingMatrixObjects
    {
        public static Vector2 shoot_position;
        readonly int row;
        readonly int col;
        float time;
        Vector2 position = shoot_position;

        public JumpingMatrixObjects(int row, int col)
        {
            this.row = row;
            this.col = col;
        }

        /// <summary>Flies for half a second, then leaves GamePlay's _listOfJumping and blasts its cell.</summary>
        public void Update()
        {
            time += 1 / 30f;
            GamePlay game = GamePlay.Instance;
            if (time >= 1f)
            {
                game._listOfJumping.Remove(this);
                game.BlastCell(row, col);
                return;
            }
            position = Vector2.Lerp(shoot_position, game.CellCentre(row, col), time) - new Vector2(0, 600 * time * (1 - time));
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece("Rotor", position, 0.5f);
        }
    }
}
