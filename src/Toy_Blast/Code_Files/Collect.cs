using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>A piece flying from the board to its goal icon, where it counts the goal down.</summary>
    class Collect
    {
        Vector2 position;
        readonly int target_index;
        readonly int speed;
        readonly string name;
        readonly float scale;
        int delay;

        public Collect(Vector2 position, int target_index, int speed, string name, float scale, int delay)
        {
            this.position = position;
            this.target_index = target_index;
            this.speed = speed;
            this.name = name;
            this.scale = scale;
            this.delay = delay;
        }

        /// <summary>remove is this piece's place in GamePlay's _listOfCollect, which it leaves on arrival.</summary>
        public void Update(int remove)
        {
            if (delay > 0)
            {
                delay--;
                return;
            }
            Target target = GamePlay.Instance._list_of_target[target_index];
            Vector2 way = target.position + new Vector2(20, 20) - position;
            if (way.Length() <= speed)
            {
                target.Collected();
                GamePlay.Instance._listOfCollect.RemoveAt(remove);
                return;
            }
            position += Vector2.Normalize(way) * speed;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece(name, position, scale * 0.8f);
        }
    }
}
