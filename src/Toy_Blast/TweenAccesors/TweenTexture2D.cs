/*
 * Holds a texture with its position, scale, rotation and tint, and exposes position and scale to a
 * tween engine. The engine reads both components of one vector through getValues and writes them
 * back through setValues. The plain getters and setters let other code move or resize it directly,
 * and DrawWithoutSource draws it with whatever values it has at that moment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweenEngine;

namespace TweenAccesors
{
    /// <summary>A texture drawn centred on a point, whose position (tween type 1) and scale (tween type 3) can be tweened.</summary>
    public class TweenTexture2D : TweenAccessor
    {
        readonly Texture2D texture;
        Vector2 position;
        Vector2 scale;
        readonly float rotation;
        readonly Color color;
        /// <summary>The name of the piece this texture stands for, where it stands for one.</summary>
        public string _imageName;

        public TweenTexture2D(Texture2D texture, Vector2 position, Vector2 scale, float rotation, Color color)
        {
            this.texture = texture;
            this.position = position;
            this.scale = scale;
            this.rotation = rotation;
            this.color = color;
        }

        public Vector2 getPosition()
        {
            return position;
        }

        public void setPosition(Vector2 position)
        {
            this.position = position;
        }

        public Vector2 getScale()
        {
            return scale;
        }

        public void setScale(float x, float y)
        {
            scale = new Vector2(x, y);
        }

        public void DrawWithoutSource(SpriteBatch spriteBatch)
        {
            // The origin is the texture's centre, so position names where the centre goes and
            // scaling grows the texture around that point; the halves are integer, so a 65-pixel
            // width gives 32.
            spriteBatch.Draw(texture, position, null, color, rotation, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
        }

        public int getValues(int tweenType, float[] returnValues)
        {
            // Type 3 chooses scale; any other type, not only 1, means position.
            Vector2 value = tweenType == 3 ? scale : position;
            returnValues[0] = value.X;
            returnValues[1] = value.Y;
            return 2;
        }

        public void setValues(int tweenType, float[] newValues)
        {
            if (tweenType == 3)
            {
                scale = new Vector2(newValues[0], newValues[1]);
            }
            else
            {
                position = new Vector2(newValues[0], newValues[1]);
            }
        }
    }
}
