using System;
using Android.App;
using Android.Widget;
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Plugin.LatestVersion;
using Toy_Blast;
using Toy_Blast.Code_Files;
using TweenAccesors;
using TweenEngine;

namespace Shared
{
    /// <summary>
    /// Runs the current screen, with an optional overlay screen drawn over the screen below it, and
    /// holds what every screen shares: the SpriteBatch, font, tweens, ads and the coin flight.
    /// </summary>
    class ScreenManager : DrawableGameComponent
    {
        public enum Orientation
        {
            Portrait = 0,
            Landscape = 1
        }

        public Orientation screen_orientation = Orientation.Portrait;
        public bool isWindowsPhone = false;
        public static bool isNewVersionAvailable;
        public static bool can_load_reward_video = true;
        /// <summary>Set before a rewarded video is shown from a free-coins or free-power button.</summary>
        public static bool free_coins;
        public TweenManager tweenManager = new TweenManager();
        public SpriteBatch spriteBatch;
        public SpriteFont gameFont;
        public Texture2D blank;
        /// <summary>The sheet the digit sprites of DrawNumber sit on.</summary>
        public Texture2D numbers;
        public Activity1 _activity;
        public AdManager _ads;
        public CoinReward _coin_reward = new CoinReward();
        GameScreen currentScreen;
        GameScreen screenBelow;
        bool wasBackDown;

        public ScreenManager(Game game) : base(game)
        {
            _activity = Activity1._instance;
            _ads = new AdManager(this);
        }

        public GameScreen CurrentScreen => currentScreen;

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            blank = new Texture2D(GraphicsDevice, 1, 1);
            blank.SetData(new[] { Color.White });
            gameFont = Game.Content.Load<SpriteFont>("gameFont");
            new DatabaseHelperClass().LoadGameData();
            isNewVersionAvailable = !CrossLatestVersion.Current.IsUsingLatestVersion().Result;
            MainPage.Instance.screenManager = this;
            LevelPage.Instance.screenManager = this;
            GamePlay.Instance.screenManager = this;
            GamePlay.Instance.LoadGameFiles();
            setCurrentScreen(MainPage.Instance, false, false);
        }

        /// <summary>
        /// Shows screen. As an overlay it is drawn over the current screen, which stays below it until
        /// swapScreen; otherwise it replaces every screen. Each screen is initialised on its first show
        /// and reinitialised on every show unless skipReInitialize.
        /// </summary>
        public void setCurrentScreen(GameScreen screen, bool overlay, bool skipReInitialize)
        {
            screenBelow = overlay ? currentScreen : null;
            currentScreen = screen;
            screen.screenManager = this;
            if (!screen.isInitialized)
            {
                screen.isInitialized = true;
                screen.Initialize();
                screen.LoadContent();
            }
            if (!skipReInitialize)
            {
                screen.ReInitialize();
            }
            TouchPanel.EnabledGestures = screen.myGestureType;
        }

        /// <summary>Closes the overlay and gives the screen below it back, as it was.</summary>
        public void swapScreen()
        {
            if (screenBelow == null)
            {
                return;
            }
            currentScreen = screenBelow;
            screenBelow = null;
            TouchPanel.EnabledGestures = currentScreen.myGestureType;
        }

        public override void Update(GameTime gameTime)
        {
            tweenManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (can_load_reward_video)
            {
                can_load_reward_video = false;
                _ads.LoadRewardedVideo();
            }
            // Android reports its Back button as Keys.Back, which is BackSpace on a desktop keyboard.
            bool backDown = Keyboard.GetState().IsKeyDown(Keys.Back);
            if (backDown && !wasBackDown)
            {
                onBackKey();
            }
            wasBackDown = backDown;
            _coin_reward.Update();
            currentScreen.Update(gameTime);
            base.Update(gameTime);
        }

        internal void onBackKey()
        {
            if (currentScreen == LevelPage.Instance)
            {
                LevelPage.Instance.onBackKey();
            }
            else if (screenBelow != null)
            {
                swapScreen();
            }
            else if (currentScreen == MainPage.Instance)
            {
                ShowExitDialog();
            }
            else
            {
                setCurrentScreen(LevelPage.Instance, false, false);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            screenBelow?.Draw(gameTime);
            currentScreen.Draw(gameTime);
            _coin_reward.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        public bool checkPoints(Rectangle rectangle)
        {
            return checkPoints(rectangle, GameScreen.gesture.Position);
        }

        public bool checkPoints(Rectangle rectangle, Vector2 position)
        {
            return rectangle.Contains(position);
        }

        public bool checkPoints(Vector2 topLeft, int width, int height)
        {
            return checkPoints(new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height));
        }

        /// <summary>True when the tap fell on the banner ad, which then takes it.</summary>
        public bool isClickOnAdd()
        {
            return _ads.banner.IsShown && checkPoints(new Rectangle(0, 750, 480, 50));
        }

        public void UpdateTween(TweenObject target, int tweenType, float duration, Vector2 location)
        {
            Tween.to(target, tweenType, duration).target(location.X, location.Y).ease(target.Equation).start(tweenManager);
        }

        public bool IsRewardLoaded()
        {
            return _ads.rewardedVideo.IsLoaded;
        }

        public bool Is_Any_Video_Ad_Available()
        {
            return IsRewardLoaded();
        }

        public void ShowRewardedVideo()
        {
            if (IsRewardLoaded())
            {
                _ads.rewardedVideo.Show();
            }
            else
            {
                free_coins = false;
                GamePlay.Instance.is_free_power = false;
                Toast.MakeText(_activity, "No video is available now", ToastLength.Short).Show();
            }
        }

        /// <summary>Coins already added to MainPage.TotalCoins fly to the coin counter, which counts up.</summary>
        public void RewardCoin(int coins)
        {
            _coin_reward.Start(coins, MainPage.TotalCoins);
        }

        public void ShowExitDialog()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(_activity);
            alert.SetTitle("Exit");
            alert.SetMessage("Do you want to exit the game?");
            alert.SetPositiveButton("Yes", (sender, args) => _activity.Finish());
            alert.SetNegativeButton("No", (sender, args) => Do_full_screen());
            _activity.RunOnUiThread(() => alert.Show());
        }

        /// <summary>Hides the system bars again after a dialog.</summary>
        public void Do_full_screen()
        {
            _activity.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
        }
    }
}
