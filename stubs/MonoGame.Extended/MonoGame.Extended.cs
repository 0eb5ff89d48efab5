// Stand-in for MonoGame.Extended's bitmap fonts and texture regions, a font renderer. Plain: a
// BitmapFont measures text from a fixed advance and line height (loaded from Content/shop.xml) and
// draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    public struct Size2
    {
        public float Width;
        public float Height;
    }
}

namespace MonoGame.Extended.BitmapFonts
{
    public class BitmapFont
    {
        public int Advance { get; set; }
        public int LineHeight { get; set; }

        public Size2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = System.Math.Max(longest, line.Length);
            }
            return new Size2 { Width = longest * Advance, Height = lines.Length * LineHeight };
        }
    }

    public static class BitmapFontExtensions
    {
        public static void DrawString(this SpriteBatch spriteBatch, BitmapFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effect, float layerDepth)
        {
        }
    }
}

namespace MonoGame.Extended.TextureAtlases
{
    public class TextureRegion2D
    {
        public TextureRegion2D(Texture2D texture)
        {
        }
    }
}
