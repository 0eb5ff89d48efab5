using Microsoft.Xna.Framework;

namespace SpriteReader
{
    /// <summary>
    /// One frame of a sprite sheet: its source rectangle, the angle it is drawn at (a frame stored
    /// rotated is turned back by -90 degrees) and its centre, the origin it is drawn around.
    /// </summary>
    public class SpriteFrame
    {
        public Rectangle _source;
        public float angle;
        public Vector2 center;

        /// <summary>frame is the plist's "{{x,y},{w,h}}" text.</summary>
        public SpriteFrame(string frame, bool rotated, bool flipped, bool is_bubble)
        {
            string[] numbers = frame.Replace("{", "").Replace("}", "").Split(',');
            int x = int.Parse(numbers[0]);
            int y = int.Parse(numbers[1]);
            int width = int.Parse(numbers[2]);
            int height = int.Parse(numbers[3]);
            // A rotated frame lies on its side in the sheet, so its rectangle there is height by width.
            _source = rotated ? new Rectangle(x, y, height, width) : new Rectangle(x, y, width, height);
            angle = rotated ? -MathHelper.PiOver2 : 0f;
            center = new Vector2(_source.Width / 2f, _source.Height / 2f);
        }
    }
}
