using System;
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Toy_Blast;

namespace Shared
{
    /// <summary>
    /// The first screen, with the play button that opens the level map. It also holds the player's
    /// state that the other screens read and DatabaseHelperClass saves.
    /// </summary>
    sealed class MainPage : GameScreen
    {
        private static MainPage mainPage;
        /// <summary>The highest open level.</summary>
        public static int LevelNumber = 1;
        public static int TotalCoins;
        /// <summary>Uses left of the level screen's powers: hammer, row rocket, column rocket, crystal, cube changer.</summary>
        public static int[] _power_count = new int[5];
        /// <summary>Sound and music: 0 on, 1 off.</summary>
        public static int[] settingArray = new int[2];
        public static Random ran = new Random();
        /// <summary>Stars of each map level, level n at n - 1.</summary>
        public int[] adventure_starList_ = new int[1155];
        /// <summary>Top bar icons: sound on, sound off, music on, music off, exit.</summary>
        public Texture2D[] _texture = new Texture2D[5];
        public Texture2D button;
        // Text layout of the Facebook connecting overlay on the map.
        public float fb_scale = 0.5f;
        public float y_gap_fb = 560;
        public string button_text = "Continue";
        Vector2 button_position;

        private MainPage()
        {
            isBottomAddAvailable = true;
        }

        public static MainPage Instance
        {
            get
            {
                if (mainPage == null)
                {
                    mainPage = new MainPage();
                }
                return mainPage;
            }
        }

        public override void LoadContent()
        {
            string[] icons = { "sound_on", "sound_off", "music_on", "music_off", "exit" };
            for (int i = 0; i < icons.Length; i++)
            {
                _texture[i] = LoadAsset<Texture2D>("mainPage\\" + icons[i]);
            }
            button = LoadAsset<Texture2D>("mainPage\\play_button");
            button_position = Vector2((Device_Width - button.Width) / 2, 500);
            base.LoadContent();
        }

        public override void ReInitialize()
        {
            myGestureType = GestureType.Tap;
            AudioManager.PlayMusic();
            base.ReInitialize();
        }

        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap && screenManager.checkPoints(button_position, button.Width, button.Height))
                {
                    AudioManager.PlaySound("click");
                    screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                    break;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), ColorUpdate(70, 130, 180, 255));
            string title = "Cube Puzzle";
            spriteBatch.DrawString(gameFont, title, Vector2((Device_Width - gameFont.MeasureString(title).X) / 2, 250), Color.White);
            spriteBatch.Draw(button, button_position, Color.White);
            string play = "Play";
            spriteBatch.DrawString(gameFont, play, button_position + Vector2((button.Width - 0.8f * gameFont.MeasureString(play).X) / 2, (button.Height - 0.8f * gameFont.MeasureString(play).Y) / 2), Color.White, 0, Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            base.Draw(gameTime);
        }

        public static void UpdateDatabaseInfo(int index, int count, int kind, int coins)
        {
            new DatabaseHelperClass().UpdateDatabaseInfo(index, count, kind, coins);
        }

        /// <summary>5 turns the sound on or off, 6 the music; the choice is saved.</summary>
        public void UpdateButtons(int button_number)
        {
            int index = button_number == 5 ? 0 : 1;
            settingArray[index] = 1 - settingArray[index];
            if (index == 0 && settingArray[0] != 0)
            {
                AudioManager.StopSounds();
            }
            else if (index == 1)
            {
                if (settingArray[1] == 0)
                {
                    AudioManager.PlayMusic();
                }
                else
                {
                    AudioManager.StopMusic();
                }
            }
            new DatabaseHelperClass().UpdateSetting(index);
        }
    }
}
