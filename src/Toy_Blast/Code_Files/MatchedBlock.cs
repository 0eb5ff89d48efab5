using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>A blasted piece shrinking away in its cell.</summary>
    class MatchedBlock
    {
        readonly int row;
        readonly int col;
        readonly string name;
        float scale = 1f;

        public MatchedBlock(int row, int col, string name)
        {
            this.row = row;
            this.col = col;
            this.name = name;
        }

        /// <summary>remove is this block's place in GamePlay's _listOfMatchedBlock, which it leaves once gone.</summary>
        public void Update(int remove)
        {
            scale -= 0.15f;
            if (scale <= 0)
            {
                GamePlay.Instance._listOfMatchedBlock.RemoveAt(remove);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece(name, GamePlay.Instance.CellCentre(row, col), scale);
        }
    }
}
