/*
 * Runs a coin shop popup for one power on top of another screen. Each Update drains the queued
 * touch gestures and acts only on taps. The close icon or a successful purchase leaves with
 * swapScreen, while a purchase the coins can't cover only raises a flag that Draw turns into a
 * message. Buy checks and spends MainPage.TotalCoins, adds one use to whichever count array the
 * selected index belongs to, and saves through DatabaseHelperClass. One lazily created instance is
 * reused, so its fields persist between showings; ReInitialize clears only the coin warning.
 */
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// Overlay that sells one use of a power for coins: _selected_power 0 to 4 are the level
    /// screen's powers (MainPage._power_count), 5 to 7 the map's boosters (LevelPage._power_count).
    /// Closing or buying returns to the screen below with swapScreen.
    /// </summary>
    sealed class PowerAddScreen : GameScreen
    {
        /// <summary>
        /// Indexes power_names and price together and picks the count array: for example 6 shows
        /// Bomb at 150 coins and adds to LevelPage.Instance._power_count[1].
        /// </summary>
        public int _selected_power;
        static readonly string[] power_names = { "Hammer", "Row Cleaner", "Col Cleaner", "Crystal", "Cube Changer", "Rocket", "Bomb", "Puzzle Cube" };
        public static readonly int[] price = { 100, 120, 120, 150, 100, 150, 150, 200 };
        bool not_enough_coins;
        readonly Rectangle buy_button = new Rectangle(160, 500, 160, 60);
        readonly Point close_button = new Point(370, 170);

        private static PowerAddScreen _instance;
        public static PowerAddScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PowerAddScreen();
                }
                return _instance;
            }
        }

        private PowerAddScreen()
        {
            myGestureType = GestureType.Tap;
        }

        public override void ReInitialize()
        {
            // Clears the warning so a failed purchase from an earlier showing does not reappear
            // when the popup opens again.
            not_enough_coins = false;
            base.ReInitialize();
        }

        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                // Only taps act; other gestures are read and dropped.
                if (gesture.GestureType != GestureType.Tap)
                {
                    continue;
                }
                // The close hit box takes its size from the same texture Draw paints at
                // close_button, so the two stay aligned.
                Texture2D close = LevelPage.Instance._textures[10];
                if (screenManager.checkPoints(Rectangle(close_button.X, close_button.Y, close.Width, close.Height)))
                {
                    AudioManager.PlaySound("click");
                    screenManager.swapScreen();
                    // Stopping here leaves any later gestures queued instead of handling them on a
                    // screen that is no longer active.
                    break;
                }
                if (screenManager.checkPoints(buy_button))
                {
                    AudioManager.PlaySound("click");
                    if (Buy())
                    {
                        screenManager.swapScreen();
                        break;
                    }
                    // The popup stays open, and Draw shows the warning until the next
                    // ReInitialize.
                    not_enough_coins = true;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>Buys one use of the selected power when the coins are enough, and saves both.</summary>
        public bool Buy()
        {
            // A balance equal to the price is enough: 100 coins buy the 100-coin Hammer and leave
            // 0.
            if (MainPage.TotalCoins < price[_selected_power])
            {
                return false;
            }
            MainPage.TotalCoins -= price[_selected_power];
            if (_selected_power < 5)
            {
                MainPage._power_count[_selected_power]++;
            }
            else
            {
                LevelPage.Instance._power_count[_selected_power - 5]++;
            }
            // Saves every power and booster count along with the coins, not only the count that
            // changed.
            new DatabaseHelperClass().UpdateAllPower();
            return true;
        }

        public override void Draw(GameTime gameTime)
        {
            Texture2D panel = LevelPage.Instance._textures[0];
            // Black at 70% opacity dims the screen below across the whole device area.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            // Only the popup art's middle, between its close and Play buttons, stretched over the panel.
            spriteBatch.Draw(panel, Rectangle(80, 150, 320, 500), Rectangle(0, 220, panel.Width, 540), Color.White);
            spriteBatch.Draw(LevelPage.Instance._textures[10], Vector2(close_button.X, close_button.Y), Color.White);
            DrawCentred(power_names[_selected_power], 220, 0.7f);
            // Frames are looked up as "power" plus the index, so each of the eight powers needs a
            // matching entry in GamePlay._sprites.
            SpriteReader.SpriteFrame frame = GamePlay._sprites["power" + _selected_power];
            spriteBatch.Draw(LevelPage.Instance._textures[13], Vector2(Device_Width / 2, 330), frame._source, Color.White, frame.angle, frame.center, 1f, SpriteEffects.None, 0);
            DrawCentred("1 use for " + price[_selected_power] + " coins", 400, 0.5f);
            DrawCentred("You have " + MainPage.TotalCoins + " coins", 440, 0.45f);
            spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], buy_button, Color.White);
            DrawCentred("Buy", buy_button.Y + 15, 0.6f);
            if (not_enough_coins)
            {
                DrawCentred("Not enough coins!", 590, 0.5f);
            }
            base.Draw(gameTime);
        }

        void DrawCentred(string text, float y, float scale)
        {
            // Centres text by its scaled width: text 200 pixels wide at scale 0.5 takes 100, so on
            // a 480-wide screen it starts at x = 190.
            spriteBatch.DrawString(gameFont, text, Vector2((Device_Width - scale * gameFont.MeasureString(text).X) / 2, y), ColorUpdate(79, 47, 43, 255), 0, Vector2(0, 0), scale, SpriteEffects.None, 0);
        }
    }
}
