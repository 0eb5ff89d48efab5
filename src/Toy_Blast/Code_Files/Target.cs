using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>One goal of a level: how many of a piece are still to collect.</summary>
    class Target
    {
        public string _name;
        public int count;
        /// <summary>The count the level asks for, shown on the map's play popup.</summary>
        public int _level_display_count;
        /// <summary>Top left of the goal's icon on the level screen, where Collects fly to.</summary>
        public Vector2 position;
        float pop;

        public Target(string name, int count)
        {
            _name = name;
            this.count = count;
            _level_display_count = count;
        }

        /// <summary>A piece arrived: one fewer to collect, and the icon pops.</summary>
        public void Collected()
        {
            if (count > 0)
            {
                count--;
            }
            pop = 0.3f;
        }

        public void Update()
        {
            pop = Math.Max(0f, pop - 0.03f);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 topLeft, float scale)
        {
            GamePlay.Instance.DrawPiece(_name, topLeft + new Vector2(25, 25) * scale, scale * (1 + pop));
        }
    }
}
