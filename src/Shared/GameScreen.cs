using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using SpriteReader;
using Toy_Blast;

namespace Shared
{
    /// <summary>
    /// Base of every screen. ScreenManager calls Initialize and LoadContent once, ReInitialize each
    /// time the screen is shown, then Update and Draw every frame; Draw runs inside the manager's
    /// SpriteBatch.Begin/End.
    /// </summary>
    abstract class GameScreen
    {
        public ScreenManager screenManager;
        /// <summary>The gesture read last, by any screen. ScreenManager.checkPoints hit-tests its position.</summary>
        public static GestureSample gesture;
        public GestureType myGestureType = GestureType.Tap;
        public int Device_Width = 480;
        public int Device_Height = 800;
        public bool isTopAddAvailable;
        public bool isBottomAddAvailable;
        public bool isServerAddAvailable;
        internal bool isInitialized;

        public SpriteBatch spriteBatch => screenManager.spriteBatch;
        public SpriteFont gameFont => screenManager.gameFont;

        public virtual void Initialize()
        {
        }

        public virtual void LoadContent()
        {
        }

        public virtual void ReInitialize()
        {
        }

        public virtual void UpdateConfiguration()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public virtual void UnloadContent()
        {
        }

        public T LoadAsset<T>(string name)
        {
            return screenManager.Game.Content.Load<T>(name);
        }

        public Vector2 Vector2(float x, float y)
        {
            return new Vector2(x, y);
        }

        public Rectangle Rectangle(int x, int y, int width, int height)
        {
            return new Rectangle(x, y, width, height);
        }

        public Color ColorUpdate(int r, int g, int b, int a)
        {
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Draws the digits of number left to right, gap pixels apart, each from the sprite named
        /// prefix + digit on the numbers sheet, centred on its point.
        /// </summary>
        public void DrawNumber(string number, string prefix, Vector2 position, float scale, int gap)
        {
            for (int i = 0; i < number.Length; i++)
            {
                SpriteFrame frame = GamePlay._sprites[prefix + number[i]];
                spriteBatch.Draw(screenManager.numbers, position + new Vector2(i * gap, 0), frame._source, Color.White, frame.angle, frame.center, scale, SpriteEffects.None, 0);
            }
        }

        /// <summary>DrawNumber with the prefix's "+" sprite in front of the digits.</summary>
        public void DrawNumberWithPlus(string number, string prefix, Vector2 position, float scale, int gap)
        {
            SpriteFrame frame = GamePlay._sprites[prefix + "plus"];
            spriteBatch.Draw(screenManager.numbers, position, frame._source, Color.White, frame.angle, frame.center, scale, SpriteEffects.None, 0);
            DrawNumber(number, prefix, position + new Vector2(gap, 0), scale, gap);
        }
    }
}
