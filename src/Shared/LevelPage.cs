/*
 * Runs the level-selection map as a singleton game screen. It draws every level button along a
 * vertically scrolling path, lets the player drag the map, and lets the player tap an unlocked
 * level to open a popup with that level's targets and boosters and start play from there. Progress
 * is read from MainPage (LevelNumber and adventure_starList_) and echoed into static fields such
 * as collected_star and the chest flags, which DatabaseHelperClass calls store. Initialize builds
 * tweens and the path table once, LoadContent loads textures, and ReInitialize resets per-visit
 * state before each showing. InitializeStar starts star tweens that Update watches until they
 * reach the counter, after which it either moves the player icon to unlock the next level or gives
 * touch control back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DBHelper;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using Penguin_Rescue;
using SpriteReader;
using Toy_Blast;
using Toy_Blast.Code_Files;
using TweenAccesors;
using TweenEngine;

namespace Shared
{
    /// <summary>
    /// Only one instance exists, reached through Instance; the private constructor blocks any other
    /// construction.
    /// </summary>
    sealed class LevelPage:GameScreen
    {
        /// <summary>
        /// Vertical scroll offset in pixels, added to every map coordinate when drawing and
        /// hit-testing. Dragging keeps it between 0 and 56500, and larger values move the map down
        /// to reveal levels placed at more negative Y.
        /// </summary>
        public float CurrentYCord;
        /// <summary>
        /// Screen point of a map tap that hit no fixed button, saved by updateLevel so checkTapping
        /// can test it against the level buttons on the same frame.
        /// </summary>
        Vector2 tappingPosition;
        /// <summary>
        /// Set while such a tap is pending. checkTapping clears it on a miss or a locked level, and
        /// screen changes clear it so the tap is not resolved twice.
        /// </summary>
        bool isTap;
        int tempLevelNumber;
        /// <summary>
        /// Loaded in LoadContent. Index 0 is the star drawn in the counter, the popup and
        /// DrawStarAboveButton.
        /// </summary>
        public static Texture2D[] star = new Texture2D[2];
        /// <summary>
        /// Free-coins animation. UpdatePosition runs every frame, but it is drawn only while
        /// ScreenManager reports a video ad available.
        /// </summary>
        SpineAnimation _video_ad;
        int episode_number;
        #region Fields
        /// <summary>
        /// Backing field for the Instance singleton, created on first access.
        /// </summary>
        private static LevelPage levelPage;
        /// <summary>
        /// Base size of a level button's hit box; checkTapping adds 12 pixels to the width and 8 to
        /// the height.
        /// </summary>
        private int button_height = 35;
        private int button_width = 35;   
        /// <summary>
        /// Texture table indexed by number throughout the draw methods. It is not loaded here, so
        /// it must be filled before Initialize, which captures _textures[16] for the flying stars,
        /// and before LoadContent, which reads _textures[15].
        /// </summary>
        public Texture2D[] _textures=new Texture2D[23];
        public Texture2D textCoin;
        /// <summary>
        /// Highest level drawn as unlocked, and the level the current-level marker sits on. It
        /// normally equals MainPage.LevelNumber, runs one behind during the unlock animation, and
        /// is capped at Max_Level by ReInitializeNew.
        /// </summary>
        public static int actualLevel = 0;
        /// <summary>
        /// Sum of the stars earned on all levels below MainPage.LevelNumber, recomputed in
        /// ReInitialize.
        /// </summary>
        int TotalStars;
        private Texture2D textIcon;
        Texture2D lock_image;
        Texture2D unlock_image;
        int bossDelay = 0;
        /// <summary>
        /// Degrees advanced by one per Update and wrapped at 360.
        /// </summary>
        float rotation;
        /// <summary>
        /// True while the level popup opened by Call_Play_Screen is up. It reroutes taps to the
        /// popup and freezes map dragging.
        /// </summary>
        public bool isPlayScreen;
        /// <summary>
        /// One-based number of the level shown in the popup, which is passed to GamePlay when Play
        /// is pressed.
        /// </summary>
        public int calculateLevel;
        /// <summary>
        /// Frame counter that cycles 0 through 23, one step per Update.
        /// </summary>
        int animateIndex;
        /// <summary>
        /// Target location of the player icon in map coordinates, 60 pixels above a level button.
        /// Update compares the icon against it to detect the end of the unlock move.
        /// </summary>
        Vector2 iconFinal;
        Xml_Animation _current_level_anim;
        /// <summary>
        /// Button centres for one 61-level block of the path. Level n uses entry (n - 1) % 61,
        /// raised by 3000 pixels for each full block, so the same layout repeats up the map.
        /// </summary>
        List<Vector2> _levelPositions = new List<Vector2>();
        /// <summary>
        /// Number of level buttons drawn and hit-tested, and the cap applied to actualLevel.
        /// </summary>
        int Max_Level = 1155;
        /// <summary>
        /// Owned counts of the three map boosters, indexed 0 Rocket, 1 Bomb, 2 Puzzle Cube as in
        /// AddPowersToArray; selected_power and is_active_power use the same indices.
        /// </summary>
        public int[] _power_count=new int[3];
        /// <summary>
        /// Which chest the reward panel came from: 0 for the star chest, 1 for the toon chest, -1
        /// for none. Claiming uses it to clear the matching flag.
        /// </summary>
        int clicked_reward;
        /// <summary>
        /// Boosters toggled on in the popup; pressing Play spends one of each selected booster.
        /// </summary>
        public bool[] selected_power=new bool[3];
        string str;
        SuperNova_Particle_Effect test_effect;
        TweenObject _icon_move;
        /// <summary>
        /// Boosters unlocked for use. Locked ones draw with _textures[14], and tapping them with no
        /// uses left does nothing.
        /// </summary>
        public bool[] is_active_power=new bool[3];
        /// <summary>
        /// Animated positions of the three reward cards. text_reward, _source_string and
        /// _reward_count hold each card's name, sprite number and amount at the same index.
        /// </summary>
        TweenObject[] _chest_reward = new TweenObject[3];
        string[] text_reward = new string[3];
        int[] _source_string = new int[3];
        int[] _reward_count = new int[3];
        /// <summary>
        /// Popup offset animated by Call_Play_Screen. Location.Y slides the popup and its contents,
        /// and Location.X is added to the booster scales in Target_Screen_Draw.
        /// </summary>
        TweenObject _tweenObject;
        /// <summary>
        /// Direction of the Play button pulse in UpdateButton.
        /// </summary>
        bool up;
        float _scale_button;
        float ICON_SCALE = 0.65f;
        /// <summary>
        /// True while the player icon is moving toward iconFinal after an unlock; Update clears it
        /// on arrival.
        /// </summary>
        bool is_first_time;
        int play_button_y;
        Point _close_button_position;
        /// <summary>
        /// Four 480 by 750 strips of the background texture, used in turn to tile the map upward.
        /// </summary>
        Rectangle[] _background_source = new Rectangle[4];
        /// <summary>
        /// Particle bursts spawned as each star reaches the counter; Update removes a burst once
        /// its own Update returns true.
        /// </summary>
        List<MonoParticleEffect> box_effect = new List<MonoParticleEffect>();
        /// <summary>
        /// The three stars that fly from a finished level to the counter at (372, 192).
        /// </summary>
        TweenTexture2D[] _stars = new TweenTexture2D[3];
        /// <summary>
        /// Completion flag set through the star timeline callback and polled by Update through
        /// is_finished.
        /// </summary>
        OnComlpete star_complete = new OnComlpete();
        /// <summary>
        /// Set just before switching to GamePlay from the Play button.
        /// </summary>
        internal static bool camefromLevelPage;
        /// <summary>
        /// Level whose stars are being awarded. While show_star is set, DrawLevel draws
        /// current_star_count resting stars on it.
        /// </summary>
        int user_selected_level_number;
        bool can_draw_help;
        /// <summary>
        /// Ensures the level-7 booster help opens at most once per ReInitialize.
        /// </summary>
        bool assigned;
        bool requestDialog;
        /// <summary>
        /// Login overlay text, scale and position, copied from MainPage on every Draw.
        /// </summary>
        string button_text;
        float fb_scale;
        float y_gap_fb;
        Texture2D fb_picture;
        /// <summary>
        /// Scale that fits the profile picture's longer side to 60 pixels. A value of 0 marks no
        /// picture and makes Draw use the plain icon _textures[17].
        /// </summary>
        float textIconScale;
        /// <summary>
        /// Index 0 is the login button, 1 the logout button and 2 the share button.
        /// </summary>
        Texture2D[] fb = new Texture2D[3];
        #endregion
        #region
        Color _bak_goal = new Color(54, 23, 15);
        Texture2D _backGround;
        //levels per episode
        int[] _level_per_episode = {20,20,20,20,20,20,20,20,20,20, 
                                    20,20,20,20,20,20,20,20,20,20,
                                    20,20,20,20,20,20,20,20,20,20,
                                    20,20,20,20,20,20,20,20,20,20,
                                    20,20, 20,20,20,20, 20,20, 20,20,20,20,20,20,20,20,20 };
        /// <summary>
        /// Offset added to each level index when numbering buttons. ReInitializeNew sets it to 0,
        /// so button i shows level i + 1.
        /// </summary>
        int initialNumber_of_page;
        /// <summary>
        /// Chest flags. Update sets isStarChestOpen when collected_star reaches a multiple of 20,
        /// and claiming a chest's reward clears its flag.
        /// </summary>
        public static bool isStarChestOpen;
        public static bool isToonChestOpen;
        /// <summary>
        /// Rebuilt in ReInitialize as the next multiple of 20 above the current level.
        /// </summary>
        string toon_chest_text = "Level 20";
        #endregion
        /// <summary>
        /// Sum of _level_per_episode, computed in Initialize; it caps current_level_number.
        /// </summary>
        private int Total_Levels_Currently_Available;
        /// <summary>
        /// Randomised in ReInitialize to an x from 100 pixels left of the screen to 100 beyond it,
        /// at mid height.
        /// </summary>
        public Vector2 _ballon_position;
        float level_button_scale;
        
        /// <summary>
        /// Level number stepped by the previous and next arrows. It is kept between 1 and
        /// MainPage.LevelNumber and capped at Total_Levels_Currently_Available on reset.
        /// </summary>
        private int current_level_number;
        /// <summary>
        /// Stars counted toward the next star chest, wrapped to 0 at each 20; the counter bar and
        /// its "n/20" label show it.
        /// </summary>
        public static int collected_star;
        /// <summary>
        /// True while the chest reward panel is shown; it takes tap priority over the popup and the
        /// map.
        /// </summary>
        bool isChestRewardShow;
        /// <summary>
        /// Gate for taps; it is false while stars or the icon are animating.
        /// </summary>
        bool can_detect_touch;
        /// <summary>
        /// Suffix of the next star sound. ReInitialize resets it to 1, and each landed star raises
        /// it by one.
        /// </summary>
        int _soundNumber;
        /// <summary>
        /// Selects InitializeStar's unlock path, which moves the icon to the next level once the
        /// stars land.
        /// </summary>
        internal static bool isMaxOpenLevel;
        /// <summary>
        /// True while an award animation is running; it makes DrawLevel use current_star_count for
        /// the awarded level.
        /// </summary>
        bool show_star;
        private int current_star_count;
        /// <summary>
        /// Turns off the top, bottom and server ad slots for this screen.
        /// </summary>
        private LevelPage()
        {
            isTopAddAvailable = false;
            isBottomAddAvailable = false;
            isServerAddAvailable = false;
        }
        public static LevelPage Instance
        {
            get
            {
                if (levelPage == null)
                {
                    levelPage = new LevelPage();
                }
                return levelPage;
            }
        }
        float _current_level_anim_scale;
        /// <summary>
        /// Runs once to build the objects that ReInitialize later resets; the tween objects must
        /// exist before UpdateConfiguration and ReInitialize use them.
        /// </summary>
        public override void Initialize()
        {
            _tweenObject = new TweenObject();
            _icon_move = new TweenObject();
            UpdateConfiguration();
            Total_Levels_Currently_Available = 0;
            // Sums the episode table. With 20 in every entry, the total is 20 times the number of
            // entries.
            for (int i = 0; i < _level_per_episode.Length; i++)
            {
                this.Total_Levels_Currently_Available = this.Total_Levels_Currently_Available + _level_per_episode[i];
            }
            // Two separate free-coin animations: one kept by this screen and one assigned to
            // GamePlay.
            _video_ad = new SpineAnimation(Vector2(0, 0), "lihe", 0, 0, true);
            GamePlay.Instance._video_ad = new SpineAnimation(Vector2(0, 0), "lihe2", 0, 0, true);
            _current_level_anim = new Xml_Animation(5, 4, "currentLevelMarker_0", true, false);
            // The stars capture _textures[16] here, so the texture table must already be filled.
            _stars[0] = new TweenTexture2D(_textures[16], Vector2(100, 580), Vector2(0, 0), 0, Color.White);
            _stars[1] = new TweenTexture2D(_textures[16], Vector2(240, 600), Vector2(0, 0), 0, Color.White);
            _stars[2] = new TweenTexture2D(_textures[16], Vector2(400, 620), Vector2(0, 0), 0, Color.White);
            test_effect = new SuperNova_Particle_Effect("rectangle", Vector2(Device_Width / 2, Device_Height / 2));
            // The strips sit side by side in the texture at x 2, 484, 966 and 1448. This 482-pixel
            // step leaves a 2-pixel gap between the 480-wide strips.
            _background_source[0] = Rectangle(2, 2, 480, 750);
            _background_source[1] = Rectangle(484, 2, 480, 750);
            _background_source[2] = Rectangle(966, 2, 480, 750);
            _background_source[3] = Rectangle(1448, 2, 480, 750);
            // The position table must exist before ReInitialize, ReInitializeNew and the draw
            // methods index it.
            AddLevelPositions();
            base.Initialize();
        }
        void AddLevelPositions()
        {
            // Fills the 61 path points of one block in level order, from level 1 near the bottom
            // (y about 712) up to y about -2158. Clearing first makes repeated calls rebuild the
            // table rather than append to it.
            _levelPositions.Clear();
            _levelPositions.Add(Vector2(354.969f, 712.4403f));
            _levelPositions.Add(Vector2(326.0198f, 611.4588f));
            _levelPositions.Add(Vector2(258.8586f, 559.4568f));
            _levelPositions.Add(Vector2(122.9883f, 529.375f));
            _levelPositions.Add(Vector2(108.0238f, 444.4666f));
            _levelPositions.Add(Vector2(188.9941f, 414.6846f));
            _levelPositions.Add(Vector2(282.1888f, 417.361f));
            _levelPositions.Add(Vector2(286.007f, 339.4617f));
            _levelPositions.Add(Vector2(194.0106f, 308.4559f));
            _levelPositions.Add(Vector2(105.9961f, 267.4647f));
            _levelPositions.Add(Vector2(166.9922f, 206.4783f));
            _levelPositions.Add(Vector2(217.9834f, 167.4759f));
            _levelPositions.Add(Vector2(188.9497f, 109.4813f));
            _levelPositions.Add(Vector2(281.9824f, 91.64329f));
            _levelPositions.Add(Vector2(328.9893f, 41.46368f));
            _levelPositions.Add(Vector2(238.9893f, 20.27216f));
            _levelPositions.Add(Vector2(137.9883f, -3.500305f));
            _levelPositions.Add(Vector2(100.2407f, -82.54333f));
            _levelPositions.Add(Vector2(161.0378f, -147.1873f));
            _levelPositions.Add(Vector2(291.9873f, -168.6546f));

            // Entries for levels 21 to 39 of each block.
            _levelPositions.Add(Vector2(323.037f, -245.6566f));
            _levelPositions.Add(Vector2(239.0061f, -295.6566f));
            _levelPositions.Add(Vector2(293.9795f, -351.3863f));
            _levelPositions.Add(Vector2(176.8913f, -382.7348f));
            _levelPositions.Add(Vector2(120.8442f, -450.7878f));
            _levelPositions.Add(Vector2(208.9893f, -453.3045f));
            _levelPositions.Add(Vector2(291.9873f, -463.6497f));
            _levelPositions.Add(Vector2(231.7567f, -560.8583f));
            _levelPositions.Add(Vector2(211.9615f, -660.6277f));
            _levelPositions.Add(Vector2(275.9912f, -713.6306f));
            _levelPositions.Add(Vector2(346.9775f, -780.4005f));
            _levelPositions.Add(Vector2(261.9873f, -812.6296f));
            _levelPositions.Add(Vector2(174.0065f, -827.6199f));
            _levelPositions.Add(Vector2(120.9961f, -900.5901f));
            _levelPositions.Add(Vector2(143.9508f, -985.6033f));
            _levelPositions.Add(Vector2(228.9844f, -1029.547f));
            _levelPositions.Add(Vector2(335.7254f, -1074.617f));
            _levelPositions.Add(Vector2(373.9746f, -1150.081f));
            _levelPositions.Add(Vector2(314.9607f, -1221.023f));

            // Entries for levels 40 to 58 of each block.
            _levelPositions.Add(Vector2(218.1832f, -1236.062f));
            _levelPositions.Add(Vector2(139.0128f, -1262.039f));
            _levelPositions.Add(Vector2(94.99512f, -1329.237f));
            _levelPositions.Add(Vector2(132.3345f, -1409.036f));
            _levelPositions.Add(Vector2(256.6546f, -1419.713f));
            _levelPositions.Add(Vector2(344.9854f, -1438.9f));
            _levelPositions.Add(Vector2(276.9873f, -1487.959f));
            _levelPositions.Add(Vector2(179.7842f, -1490.742f));
            _levelPositions.Add(Vector2(115.3234f, -1542.044f));
            _levelPositions.Add(Vector2(105.9961f, -1633.818f));
            _levelPositions.Add(Vector2(151.9922f, -1712.652f));
            _levelPositions.Add(Vector2(240.9814f, -1729.621f));
            _levelPositions.Add(Vector2(320.9766f, -1764.797f));
            _levelPositions.Add(Vector2(320.0054f, -1850.808f));
            _levelPositions.Add(Vector2(264.9902f, -1909.394f));
            _levelPositions.Add(Vector2(184.9805f, -1936.646f));
            _levelPositions.Add(Vector2(108.9844f, -1968.653f));
            _levelPositions.Add(Vector2(187.9834f, -2026.62f));
            _levelPositions.Add(Vector2(146.9824f, -2088.648f));

            // Entries for levels 59 to 61, closing the block. Level 62 wraps to entry 0 raised
            // 3000 pixels, to y about -2288, just above entry 60.
            _levelPositions.Add(Vector2(124.3211f, -2148.634f));
            _levelPositions.Add(Vector2(216.9873f, -2170.631f));
            _levelPositions.Add(Vector2(332.8188f,-2157.642f));
        }
        #region ReInitialize Method
        public override void ReInitialize()
        {
            // Only taps and free drags are delivered to updateLevel.
            myGestureType = GestureType.Tap | GestureType.FreeDrag;
            
            ICON_SCALE = 0.65f;
            box_effect.Clear();
            // Stops any chest card tweens still running from an earlier visit.
            screenManager.tweenManager.killTarget(_chest_reward[0]);
            screenManager.tweenManager.killTarget(_chest_reward[1]);
            screenManager.tweenManager.killTarget(_chest_reward[2]);
            assigned = false;
            // EnablePowers reads actualLevel, so it is set first.
            actualLevel = MainPage.LevelNumber;
            icon_transparency = 1;
            // Asks for a rewarded video to be loaded if none is ready.
            if (!screenManager.IsRewardLoaded())
            {
                ScreenManager.can_load_reward_video = true;
            }
            EnablePowers();
            for (int i = 0; i < selected_power.Length; i++)
            {
                this.selected_power[i] = false;
            }
            _soundNumber = 1;
            current_episode = 0;
            can_detect_touch = true;
            show_star = false;
            // ReInitializeNew sets the scroll, the marker and the icon from MainPage.LevelNumber.
            ReInitializeNew();
            isTap = false;
            TotalStars = 0;
            // Random x from 100 pixels left of the screen to 100 beyond its right edge, at half
            // the screen height.
            _ballon_position = Vector2(MainPage.ran.Next(-100, GamePlay.Instance.Device_Width + 100), GamePlay.Instance.Device_Height / 2);
            clicked_reward = -1;
            // Integer division finds the 20-level group: for LevelNumber 45, c is 2 and the text
            // reads "Level 60".
            int c = MainPage.LevelNumber/20;
            toon_chest_text = "Level " + ((c + 1) * 20);
            // Adds the stars of levels 1 to LevelNumber - 1; adventure_starList_ is zero-based, so
            // level i reads entry i - 1.
            for (int i = 1; i < MainPage.LevelNumber; i++)
            {
                this.TotalStars = this.TotalStars + MainPage.Instance.adventure_starList_[i-1] ;
                
            }
            if (screenManager._activity.myfacebookvar.profilePicture != null)
            {
                this.fb_picture = screenManager._activity.myfacebookvar.profilePicture;
                // Scales the longer side to 60 pixels: a 120 by 80 picture gets 60 / 120 = 0.5.
                if (fb_picture.Width > fb_picture.Height)
                {
                    textIconScale = 60 / (float)fb_picture.Width;
                }
                else
                {
                    textIconScale = 60 / (float)fb_picture.Height;
                }
            }
            else
            {
                // With no picture, the blank texture is used and scale 0 makes Draw show
                // _textures[17] instead.
                this.fb_picture = screenManager.blank;
                textIconScale = 0;
            }
            base.ReInitialize();
        }
        #endregion
        #region initialize chest reward
        //initialization of reward values on chest...
        void InitializeChestReward(int reward)
        {
            // Builds the pool of unlocked boosters: three map boosters from is_active_power and
            // five in-game powers from GamePlay.is_power_active. It then fills three cards: coins
            // first, then two different boosters drawn at random from the pool.
            int rand_num;
            List<string> power_list = new List<string>();
            if (is_active_power[0])
            {
                power_list.Add("Rocket");
            }
            if (is_active_power[1])
            {
                power_list.Add("Bomb");
            }
            if (is_active_power[2])
            {
                power_list.Add("Puzzle Cube");
            }
            if (GamePlay.Instance.is_power_active[0])
            {
                power_list.Add("Hammer");
            }
            if (GamePlay.Instance.is_power_active[1])
            {
                power_list.Add("Row Cleaner");
            }
            if (GamePlay.Instance.is_power_active[2])
            {
                power_list.Add("Col Cleaner");
            }
            if (GamePlay.Instance.is_power_active[3])
            {
                power_list.Add("Crystal");
            }
            if (GamePlay.Instance.is_power_active[4])
            {
                power_list.Add("Cube Changer");
            }
            // Records the source chest and shows the panel; the values below are filled in the
            // same call, before the next Draw.
            clicked_reward = reward;
            isChestRewardShow = true;
            _chest_reward[0] = new TweenObject();
            _chest_reward[1] = new TweenObject();
            _chest_reward[2] = new TweenObject();
            _chest_reward[0].Location = Vector2(Device_Width / 2, Device_Height / 2);
            _chest_reward[1].Location = Vector2(Device_Width / 2, Device_Height / 2);
            _chest_reward[2].Location = Vector2(Device_Width / 2, Device_Height / 2);
            // The cards start at screen centre and slide one after another, 0.5 seconds each, to x
            // 90, 240 and 390 at y 150.
            Timeline.createSequence().beginSequence().
                push(Tween.to(_chest_reward[0], 2, 0.5f).target(90, 150).ease(TweenEquations.easeNone)).
                push(Tween.to(_chest_reward[1], 2, 0.5f).target(240, 150).ease(TweenEquations.easeNone)).
                push(Tween.to(_chest_reward[2], 2, 0.5f).target(390, 150).ease(TweenEquations.easeNone)).end().start(screenManager.tweenManager);
            // Removing the first pick before the second draw keeps the two booster cards
            // different.
            rand_num = MainPage.ran.Next(0, power_list.Count);
            text_reward[0] = "Coin";
            text_reward[1] = power_list[rand_num];
            power_list.RemoveAt(rand_num);
            rand_num = MainPage.ran.Next(0, power_list.Count);
            text_reward[2] = power_list[rand_num];
            // 8 is the sprite number for the coin card; AssignPowerSource gives the booster names
            // 0 through 7.
            _source_string[0] = 8;
            _source_string[1] = AssignPowerSource(text_reward[1]);
            _source_string[2] = AssignPowerSource(text_reward[2]);
            // Coins are 5, 10 or 15, since Next(1, 4) returns 1 to 3; each booster card gives one.
            _reward_count[0] = 5 * MainPage.ran.Next(1, 4);
            _reward_count[1] = 1;
            _reward_count[2] = 1;
        }
        /// <summary>
        /// Maps a reward name to the number n in the sprite key "power" + n; any name not listed
        /// falls back to 0.
        /// </summary>
        int AssignPowerSource(string text_reward)
        {
            switch (text_reward)
            {
                case "Hammer":
                    return 0;
                case "Row Cleaner":
                    return 1;
                case "Col Cleaner":
                    return 2;
                case "Crystal":
                    return 3;
                case "Cube Changer":
                    return 4;
                case "Rocket":
                    return 5;
                case "Bomb":
                    return 6;
                case "Puzzle Cube":
                    return 7;
                default:
                    return 0;
            }
        }
        //Chest Reward Draw
        void DrawChestReward()
        {
            // Drawn last in Draw so the panel covers everything. It dims the screen with
            // _textures[15] and paints cards from index 2 down to 0.
            if (isChestRewardShow)
            {
                spriteBatch.Draw(_textures[15], Rectangle(0, 0, Device_Width, Device_Height), Color.White);
                for (int i = _chest_reward.Length - 1; i >= 0; i--)
                {
                    spriteBatch.Draw(_textures[4], _chest_reward[i].Location, null, Color.White, 0, Vector2(_textures[4].Width / 2, _textures[4].Height / 2), 0.7F, SpriteEffects.None, 0);
                    // The name is centred 60 pixels above the card by using half its measured size
                    // as the origin.
                    spriteBatch.DrawString(gameFont, text_reward[i], _chest_reward[i].Location + Vector2(0, -60), ColorUpdate(79, 47, 43, 255), 0, new Vector2(gameFont.MeasureString(text_reward[i]).X / 2.0f, gameFont.MeasureString(text_reward[i]).Y / 2.0f), 0.45f, SpriteEffects.None, 0);
                    spriteBatch.Draw(_textures[13], _chest_reward[i].Location + Vector2(0, 15), GamePlay._sprites["power" + _source_string[i]]._source, Color.White, GamePlay._sprites["power" + _source_string[i]].angle, GamePlay._sprites["power" + _source_string[i]].center, 0.75F, SpriteEffects.None, 0);
                    str = _reward_count[i] + "";
                    // The amount is drawn with a plus sign, shifted left 9 pixels per digit.
                    DrawNumberWithPlus(str, "reward_", _chest_reward[i].Location + Vector2(30 - str.Length * 9, 50), 0.45f, 18);
                }
            }
        }
        //power enabling on level 7
        void EnablePowers()
        {
            // Unlocks the three map boosters when level 7 is reached. If actualLevel is 7 and
            // Rocket is not yet active, each booster gets one use, all three become active and the
            // database is updated. At any other level, or once unlocked, it does nothing.
            int level_index = -1;
            if (actualLevel == 7)
            {
                level_index = 0;
            }
            if (level_index != -1 && !is_active_power[level_index])
            {
                _power_count[0] = 1;
                _power_count[1] = 1;
                _power_count[2] = 1;
                is_active_power[0] = true;
                is_active_power[1] = true;
                is_active_power[2] = true;
                DatabaseHelperClass PowerDataBase = new DatabaseHelperClass();
                PowerDataBase.EnableLevelPagePowers();
            }
        }
        #endregion
        #region ContentLoading
        public override void LoadContent()
        {
            // Loads this screen's textures; it relies on _textures and GamePlay's SpriteArray
            // being filled beforehand.
            star[0] = LoadAsset<Texture2D>("gamePage\\star");
            star[1] = LoadAsset<Texture2D>("gamePage\\star1");
            fb[0] = LoadAsset<Texture2D>("button_login2");
            fb[1] = LoadAsset<Texture2D>("button_logout2");
            fb[2] = LoadAsset<Texture2D>("fb_share");
            // Requires _textures to be filled before LoadContent.
            textIcon = _textures[15];
            // The lock and unlock button images come from GamePlay's SpriteArray at 36 and 37, so
            // GamePlay must have loaded its sprites first.
            lock_image = GamePlay.Instance.SpriteArray[36];
            unlock_image = GamePlay.Instance.SpriteArray[37];
            // The map background is read straight from the app's assets folder by Load_BackGround,
            // not through the content loader.
            Load_BackGround("Episode.jpg");
            Texture2D _blank = new Texture2D(screenManager.GraphicsDevice, 1, 1);
            _blank.SetData(new Color[] { Color.White });
            ParticleInit(new MonoGame.Extended.TextureAtlases.TextureRegion2D(star[0]));
            base.LoadContent();
        }
        public void Load_Files_Per_Mode()
        {
            // Rebuilds GamePlay's shared sprite lookup from four frame lists. Each key is the
            // frame name without ".png" and holds the "frame" rectangle string and the "rotated"
            // flag.
            GamePlay._sprites.Clear();
            PList frames;
            string[] filenames = { "_images.xml", "animation.xml", "numbers.xml", "num.xml" };
            for (int i = 0; i < filenames.Length; i++)
            {
                PList plist = new PList();
                plist.Load(filenames[i]);
                frames = (PList)plist["frames"];
                foreach (var item in frames)
                {
                    string name = item.Key.Replace(".png", "");
                    PList attributes = (PList)frames[item.Key];
                    string spriteFrame = (string)attributes["frame"];
                    bool rotated = (bool)attributes["rotated"];
                    if (filenames[i] == "bubble_animation.xml")
                    {
                        GamePlay._sprites.Add(name, new SpriteFrame(spriteFrame, rotated, false, true));
                    }
                    else
                    {
                        GamePlay._sprites.Add(name, new SpriteFrame(spriteFrame, rotated, false, false));
                    }
                }
            }
        }
        private void LoadNewPlist()
        {
            // Adds frames from a list that uses "textureRect" and "textureRotated" keys instead of
            // "frame" and "rotated". Unlike Load_Files_Per_Mode, it does not clear _sprites first.
            PList frames;
            string[] filenames = { "480X320_3.xml" };
            for (int i = 0; i < filenames.Length; i++)
            {
                PList plist = new PList();
                plist.Load(filenames[i]);
                frames = (PList)plist["frames"];
                foreach (var item in frames)
                {
                    string name = item.Key.Replace(".png", "");
                    PList attributes = (PList)frames[item.Key];
                    string spriteFrame = (string)attributes["textureRect"];
                    bool rotated = (bool)attributes["textureRotated"];
                    GamePlay._sprites.Add(name, new SpriteFrame(spriteFrame, rotated, false, false));
                }
            }
        }
        #endregion
        public override void UpdateConfiguration()
        {
            // Sets the layout constants and resets the scroll to the bottom; Initialize calls it
            // before anything is positioned.
            play_button_y = 600;
            _close_button_position = new Point(375, 170);
            level_button_scale = 0.4f;
            CurrentYCord = 0;
            base.UpdateConfiguration();
        }
        #region Draw Functions

        public override void Draw(GameTime gameTime)
        {
            // Tiles the background upward. The first tile's top sits at Device_Height - 750, each
            // next tile 750 pixels higher, all shifted by CurrentYCord. Each tile is drawn 751
            // pixels high, so neighbours overlap by one pixel.
            int image_width = 480;
            int image_height = 750;
            int y_previous = Device_Height - image_height;
            // Cycles the four strips so the background repeats every 4 × 750 = 3000 pixels, the
            // same period as the level path.
            int[] source_rect_index = { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0 };
            for (int i = 0; i < source_rect_index.Length; i++)
            {
                spriteBatch.Draw(_backGround, Rectangle(0, (int)(y_previous + CurrentYCord), image_width, image_height + 1), _background_source[source_rect_index[i]], Color.White);
                y_previous = y_previous - image_height;
            }
            // The current-level marker is hidden while icon_transparency is 0 during the unlock
            // animation.
            if (icon_transparency != 0)
            {
                // Same block formula as DrawLevel: level 70 uses entry 69 % 61 = 8, raised 69 / 61
                // × 3000 = 3000 pixels.
                _current_level_anim.Draw(spriteBatch, 0, _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000) + Vector2(0, CurrentYCord), _current_level_anim_scale);
            }
            DrawLevel();
            // An open star chest replaces the counter. Otherwise the bar fills 4.1 pixels per
            // star, so 10 stars show 41 pixels, next to the "n/20" label.
            if (isStarChestOpen)
            {
                spriteBatch.Draw(_textures[7], Vector2(360, 100), Color.White);
            }
            else
            {
                spriteBatch.Draw(_textures[3], Vector2(360, 100), Color.White);
                spriteBatch.Draw(_textures[6], Vector2(375, 181), Rectangle(0, 0,(int)(collected_star * 4.1f), _textures[6].Height), Color.White);
                // The label is centred over the bar by subtracting its scaled width from the bar
                // width and halving the rest.
                spriteBatch.DrawString(gameFont, collected_star + "/20", Vector2(375 + (_textures[6].Width - 0.4f * gameFont.MeasureString(collected_star + "/20").X) / 2, 183), Color.White, 0, Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
                spriteBatch.Draw(star[0], Vector2(372, 192), null, Color.White, 0, Vector2(star[0].Width / 2, star[0].Height / 2), 0.225f, SpriteEffects.None, 0);
            }
           
            //fb login logout in below the gift button
            if (screenManager._activity.myfacebookvar.login_status_button == 0)
            {
                spriteBatch.Draw(fb[0], Vector2(320, 240), Color.White);
            }
            else
            {
                spriteBatch.Draw(fb[1], Vector2(320, 240), Color.White);
            }
            spriteBatch.Draw(fb[2], Vector2(320, 310), Color.White);
            // Scale 0 means no profile picture, so the plain icon _textures[17] is drawn;
            // otherwise the frame _textures[18] is drawn with the picture on it.
            if (textIconScale == 0)
            {

                // With icon_transparency nonzero, the icon lives in map coordinates and scrolls
                // with CurrentYCord. At 0, its location already includes the scroll captured by
                // InitializeStar, so none is added.
                if (icon_transparency != 0)
                {
                    spriteBatch.Draw(_textures[17], _icon_move.Location+new Vector2(0,CurrentYCord-10), null, Color.White*icon_transparency, 0, Vector2(_textures[17].Width / 2, _textures[17].Height / 2), ICON_SCALE, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(_textures[17], _icon_move.Location + new Vector2(0, -10), null, Color.White, 0, Vector2(_textures[17].Width / 2, _textures[17].Height / 2), ICON_SCALE, SpriteEffects.None, 0);
                }
            }
            else
            {
                if (icon_transparency != 0)
                {
                    spriteBatch.Draw(_textures[18], _icon_move.Location + new Vector2(0, CurrentYCord - 10), null, Color.White * icon_transparency, 0, Vector2(_textures[18].Width / 2, _textures[18].Height / 2), 1f, SpriteEffects.None, 0);
                    spriteBatch.Draw(fb_picture, _icon_move.Location + new Vector2(0, CurrentYCord - 15), null, Color.White * icon_transparency, 0, Vector2(fb_picture.Width / 2, fb_picture.Height / 2), textIconScale, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(_textures[18], _icon_move.Location + new Vector2(0, -10), null, Color.White, 0, Vector2(_textures[18].Width / 2, _textures[18].Height / 2), 1f, SpriteEffects.None, 0);
                    spriteBatch.Draw(fb_picture, _icon_move.Location + new Vector2(0, -10), null, Color.White, 0, Vector2(fb_picture.Width / 2, fb_picture.Height / 2), textIconScale, SpriteEffects.None, 0);
                }
            }
            // Fixed header: the title image, then the exit button and the two settings toggles,
            // whose textures follow MainPage.settingArray.
            spriteBatch.Draw(_textures[5], Vector2(Device_Width / 2, 40), null, Color.White, 0, Vector2(_textures[5].Width / 2, _textures[5].Height / 2), 0.6666667f, SpriteEffects.None, 0);
            spriteBatch.Draw(MainPage.Instance._texture[4], Rectangle(5, 5, 65, 65), Color.White);
            spriteBatch.Draw(MainPage.Instance._texture[MainPage.settingArray[0]], Rectangle(85, 5, 65, 65), Color.White);
            spriteBatch.Draw(MainPage.Instance._texture[2 + MainPage.settingArray[1]], Rectangle(165, 5, 65, 65), Color.White);
            for (int i = 0; i < box_effect.Count; i++)
            {
                box_effect[i].Draw(spriteBatch);
            }
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].DrawWithoutSource(spriteBatch);
            }
            if (isPlayScreen)
            {
                Target_Screen_Draw();
            }
            if (can_draw_help)
            {
                DrawHelp();
            }
            // While coins are flying, the animated coinCount is shown instead of the stored total.
            if (screenManager._coin_reward._coins.Count > 0)
            {
                spriteBatch.DrawString(gameFont, "" + screenManager._coin_reward.coinCount, Vector2(320, 20), ColorUpdate(79, 47, 43, 255), 0, new Vector2(0, 0), 0.6f, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.DrawString(gameFont, "" + MainPage.TotalCoins, Vector2(320, 20), ColorUpdate(79, 47, 43, 255), 0, new Vector2(0, 0), 0.6f, SpriteEffects.None, 0);
            }
            if (screenManager.Is_Any_Video_Ad_Available())
            {
                _video_ad.Draw(gameTime, spriteBatch, screenManager, Vector2(60, 760));
                // Each label is drawn twice, a half-black copy one pixel off under the white one,
                // which gives a drop shadow.
                spriteBatch.DrawString(gameFont, "Free", Vector2(39, 741), Color.Black * 0.5f, 0, Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, "Coins", Vector2(34, 763), Color.Black * 0.5f, 0, Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, "Free", Vector2(40, 740), Color.White, 0, Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, "Coins", Vector2(35, 762), Color.White, 0, Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
            }
            fb_scale = MainPage.Instance.fb_scale;
            y_gap_fb = MainPage.Instance.y_gap_fb;
            button_text = MainPage.Instance.button_text;
            // The login overlay covers every layer except the chest panel. Its button appears only
            // after a successful connection, and updateLevel tests the same rectangle.
            if (screenManager._activity.myfacebookvar.fb_login_start)
            {
                spriteBatch.Draw(screenManager.blank, Rectangle(0,0,Device_Width,Device_Height), Color.Black * 0.9f);
                spriteBatch.Draw(GamePlay.Instance.SpriteArray[20], Vector2((Device_Width-GamePlay.Instance.SpriteArray[20].Width)/2,(Device_Height-GamePlay.Instance.SpriteArray[20].Height)/2), Color.White);
                spriteBatch.DrawString(gameFont, screenManager._activity.myfacebookvar.connecting_status, Vector2((Device_Width - fb_scale * gameFont.MeasureString(screenManager._activity.myfacebookvar.connecting_status).X) / 2+30, y_gap_fb), Color.White, 0f, Vector2(0, 0), fb_scale, SpriteEffects.None, 0);
                if (screenManager._activity.myfacebookvar.is_successful_connected)
                {
                    spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], Rectangle((Device_Width-160)/2+10,615,160,60), Color.White);
                    spriteBatch.DrawString(gameFont, button_text, Vector2(10+(Device_Width - 0.55f * gameFont.MeasureString(button_text).X) / 2, 629), Color.Black, 0f, Vector2(0, 0), 0.55f, SpriteEffects.None, 0);
                }
            }
            DrawChestReward();
            base.Draw(gameTime);
        }
        private void DrawHelp()
        {
            // Booster help drawn over the popup on level 7. Its booster row uses the same
            // positions and rules as Target_Screen_Draw, but without the popup's extra scale.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.8f);
            spriteBatch.Draw(_textures[10], Vector2(Device_Width / 2, Device_Height / 2 + 80) + _tweenObject.Location, Rectangle(0, 460, _textures[0].Width, 200), Color.White, 0, Vector2(_textures[0].Width / 2, 100), Vector2(0.6F, 0.6F), SpriteEffects.None, 0);

            // Pushes the booster row 30 pixels down, matching the popup's row.
            Vector2 Location = Vector2(0,  + 30);
            string[] power_string = { "Rotor", "Bomb", "Collect_Color_Blast" };
            float[] ex_scale = { 0.55f, 0.385f, 0.25f };
            for (int i = 0; i < 3; i++)
            {
                if (is_active_power[i])
                {
                    spriteBatch.Draw(_textures[2], Vector2(158 + (i * 95) - 15, 467)  + Location, null, Color.White, 0, Vector2(_textures[2].Width / 2, _textures[2].Height / 2), 0.6f, SpriteEffects.None, 0);
                    spriteBatch.Draw(_textures[13], Vector2(158 + (i * 95) - 15, 467)  + Location, GamePlay._sprites[power_string[i]]._source, Color.White, GamePlay._sprites[power_string[i]].angle, GamePlay._sprites[power_string[i]].center, ex_scale[i], SpriteEffects.None, 0);
                    if (selected_power[i])
                    {
                        spriteBatch.Draw(GamePlay.Instance._assets[9], Vector2(168 + (i * 95), 480)  + Location, null, Color.White, 0, Vector2(GamePlay.Instance._assets[9].Width / 2, GamePlay.Instance._assets[9].Height / 2), 0.65f, SpriteEffects.None, 0);
                    }
                    else if (_power_count[i] > 0)
                    {
                        str = this._power_count[i] + "";
                        DrawNumber(str, "level_", Vector2(165 + (i * 95) - (str.Length - 1) * 8, 480)  + Location, 0.425F, 16);
                    }
                    else
                    {
                        spriteBatch.Draw(GamePlay.Instance._assets[7], Vector2(180 + (i * 95) - 15, 490)  + Location, null, Color.White, 0, Vector2(GamePlay.Instance._assets[7].Width / 2, GamePlay.Instance._assets[7].Height / 2), 0.65f, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    spriteBatch.Draw(_textures[14], Vector2(158 + (i * 95) - 15, 467)  + Location, null, Color.White, 0, Vector2(_textures[14].Width / 2, _textures[14].Height / 2), 0.6f, SpriteEffects.None, 0);
                }
            }
            int w = (int)(GamePlay.Instance.SpriteArray[5].Width * 0.6f);
            int h = (int)(GamePlay.Instance.SpriteArray[5].Height * 0.6f);
            spriteBatch.Draw(GamePlay.Instance.SpriteArray[5], Rectangle((Device_Width - w) / 2, 545, w, h), Color.White);
            // "#" marks the line break; the lines are centred and stacked 25 pixels apart inside
            // the panel.
            string[] text = "You can start the level with#these powerful boosters!".Split('#');
            for (int j = 0; j < text.Length; j++)
            {
                spriteBatch.DrawString(gameFont, text[j], Vector2((Device_Width - 0.45f * gameFont.MeasureString(text[j]).X) / 2, 510 + (h - text.Length * 20) / 2 + j * 25), ColorUpdate(79, 47, 43, 255), 0, new Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
            }
        }
        void DrawStarAboveButton()
        {
            // Draws one to three stars for current_level_number from its stored count; any other
            // count draws nothing.
            switch(MainPage.Instance.adventure_starList_[current_level_number-1])
            {
                case 1:
                    spriteBatch.Draw(star[0], Vector2(130, 630), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    break;
                case 2:
                    spriteBatch.Draw(star[0], Vector2(130, 630), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0], Vector2(145, 615), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    break;
                case 3:
                    spriteBatch.Draw(star[0], Vector2(130, 630), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0], Vector2(145, 615), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0], Vector2(165, 605), null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.255f, SpriteEffects.None, 0);
                    break;
            }
        }
        public void InitializeStar(int starCount,int user_selected_level)
        {
            // A zero star count only re-enables touch; no animation is started.
            if (starCount == 0)
            {
                can_detect_touch = true;
                return;
            }
            // Unlock path. The marker is hidden and the icon is pinned in screen space, and
            // actualLevel steps back one so the finished level is the last one shown unlocked. The
            // stars spawn over that level at positions that include the current scroll.
            if (isMaxOpenLevel)
            {
                icon_transparency = 0;
                _current_level_anim_scale = 0;
                can_detect_touch = false;
                show_star = true;
                current_star_count = 0;
                DatabaseHelperClass HelpDatabase = new DatabaseHelperClass();
                // Stores the counter value after the award, wrapped at 20: 18 collected plus 3
                // stars saves "1".
                HelpDatabase.UpdatePowerInfo(5, 5,((collected_star + starCount)%20).ToString(), "");
                actualLevel = MainPage.LevelNumber - 1;
                Vector2 Location = _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000);
                user_selected_level_number = user_selected_level;
                this._icon_move.Location = Location + new Vector2(0, CurrentYCord - 60);
                this._stars[0].setPosition(Location + new Vector2(-18, CurrentYCord - 8));
                this._stars[1].setPosition(Location + new Vector2(0, CurrentYCord - 16));
                this._stars[2].setPosition(Location + new Vector2(18, CurrentYCord - 8));
                // The stars start at scale zero, so they stay invisible until their pop tween
                // runs.
                this._stars[0].setScale(0, 0);
                this._stars[1].setScale(0, 0);
                this._stars[2].setScale(0, 0);
                star_complete.is_finished = false;
                // Each star pops to 0.7 in turn, then flies to the counter at (372, 192) while
                // growing to 1. One star uses the middle slot and two use the left and middle
                // slots.
                switch (starCount)
                {
                    case 1:
                        Timeline.createSequence().beginSequence().
                        push(Tween.to(_stars[1], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        beginParallel().
                        push(Tween.to(_stars[1], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[1], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().end().
                        Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                        break;
                    case 2:
                        Timeline.createSequence().beginSequence().
                        push(Tween.to(_stars[0], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        push(Tween.to(_stars[1], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        beginParallel().
                        push(Tween.to(_stars[0], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[0], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().beginParallel().
                        push(Tween.to(_stars[1], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[1], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().end().
                        Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                        break;
                    case 3:
                        Timeline.createSequence().beginSequence().
                        push(Tween.to(_stars[0], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        push(Tween.to(_stars[1], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        push(Tween.to(_stars[2], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                        beginParallel().
                        push(Tween.to(_stars[0], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[0], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().beginParallel().
                        push(Tween.to(_stars[1], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[1], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().
                        beginParallel().
                        push(Tween.to(_stars[2], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                        push(Tween.to(_stars[2], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                        end().end().
                        Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                        break;
                }
            }
            else
            {
                // Replay path. The icon stays above the current level, and the stars start over
                // user_selected_level, the replayed level.
                icon_transparency = 1f;
                user_selected_level_number = user_selected_level;
                _current_level_anim_scale = 0.6f;
                can_detect_touch = false;
                show_star = true;
                current_star_count = 0;
                DatabaseHelperClass HelpDatabase = new DatabaseHelperClass();
                HelpDatabase.UpdatePowerInfo(5, 5, ((collected_star+starCount)%20).ToString(), "");
                actualLevel = MainPage.LevelNumber;
                Vector2 Location = _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000);
                this._icon_move.Location = Location + new Vector2(0, -60);
                Location = _levelPositions[(user_selected_level - 1) % 61] + Vector2(0, -((user_selected_level - 1) / 61) * 3000);
                this._stars[0].setPosition(Location + new Vector2(-18, CurrentYCord - 8));
                this._stars[1].setPosition(Location + new Vector2(0, CurrentYCord - 16));
                this._stars[2].setPosition(Location + new Vector2(18, CurrentYCord - 8));
                this._stars[0].setScale(0, 0);
                this._stars[1].setScale(0, 0);
                this._stars[2].setScale(0, 0);
                star_complete.is_finished = false;
                // diff is the stored star count minus starCount; it becomes the number of resting
                // stars DrawLevel shows on that level. For example, stored 3 with starCount 2
                // gives diff 1: the middle star rests and the left and right slots fly.
                int diff = MainPage.Instance.adventure_starList_[user_selected_level - 1] - starCount;
                current_star_count = diff;
                if (diff == 1)
                {
                    switch (starCount)
                    {
                        case 1:
                            Timeline.createSequence().beginSequence().
                            push(Tween.to(_stars[0], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                            beginParallel().
                            push(Tween.to(_stars[0], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                            push(Tween.to(_stars[0], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                            end().end().
                            Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                            break;
                        case 2:
                            Timeline.createSequence().beginSequence().
                            push(Tween.to(_stars[0], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                            push(Tween.to(_stars[2], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                            beginParallel().
                            push(Tween.to(_stars[0], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                            push(Tween.to(_stars[0], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                            end().
                            beginParallel().
                            push(Tween.to(_stars[2], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                            push(Tween.to(_stars[2], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                            end().end().
                            Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                            break;
                    }
                }
                else if(diff == 2&&starCount==1)
                {
                    Timeline.createSequence().beginSequence().
                    push(Tween.to(_stars[2], 3, 0.35f).target(0.7f, 0.7f).ease(TweenEquations.easeOutBack)).
                    beginParallel().
                    push(Tween.to(_stars[2], 1, 0.5f).target(372, 192).ease(TweenEquations.easeInBack)).
                    push(Tween.to(_stars[2], 3, 0.5f).target(1, 1).ease(TweenEquations.easeNone)).
                    end().end().
                    Delay(0.25f).start(screenManager.tweenManager).setCallback(star_complete);
                }
            }
        }
        public void DrawLevel()
        {
            // Draws all Max_Level buttons: unlocked ones with their number and stars, locked ones
            // with the lock image and "lock_" digits.
            Vector2 Location = Vector2(0, 0);
            str = "" + current_level_number;
            for (int i = 0; i < Max_Level; i++)
            {
                int cur_x = initialNumber_of_page + i + 1;
                // Same block formula as the marker: entry i % 61, raised 3000 pixels per full
                // block of 61.
                Location = _levelPositions[i %61] + Vector2(0, -(i/61)*3000);
                // A button is unlocked when its number is at most actualLevel.
                if (actualLevel >= cur_x)
                {
                    spriteBatch.Draw(unlock_image, Location + new Vector2(0, CurrentYCord), null, Color.White, 0, new Vector2(unlock_image.Width / 2, unlock_image.Height / 2), 0.5f, SpriteEffects.None, 0);
                    str = "" + cur_x;
                    // Numbers shift left 7 pixels per digit beyond the first to stay centred; for
                    // example, "120" moves 14 pixels.
                    DrawNumber(str, "level_", Location + new Vector2(-(str.Length - 1) * 7, CurrentYCord+10), 0.325f,14);
                    // While an award is playing on this level, only the resting count is drawn, so
                    // stars in flight are not shown twice.
                    if (show_star && cur_x == user_selected_level_number)
                    {
                        switch (current_star_count)
                        {
                            case 1:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                            case 2:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(-18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                            case 3:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(-18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                        }
                    }
                    else
                    {
                        // Otherwise stars come from the stored count: the middle slot for one,
                        // left and middle for two, all three for three.
                        switch (MainPage.Instance.adventure_starList_[cur_x-1])
                        {
                            case 1:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                            case 2:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(-18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                            case 3:
                                spriteBatch.Draw(_textures[16], Location + new Vector2(-18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(0, CurrentYCord-16), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                spriteBatch.Draw(_textures[16], Location + new Vector2(18, CurrentYCord-8), null, Color.White, 0, new Vector2(_textures[16].Width / 2, _textures[16].Height / 2), 0.7f, SpriteEffects.None, 0);
                                break;
                        }
                    }
                }
                else
                {
                    spriteBatch.Draw(lock_image, Location + new Vector2(0, CurrentYCord), null, Color.White, 0, new Vector2(lock_image.Width / 2, lock_image.Height / 2), 0.5f, SpriteEffects.None, 0);
                    str = "" + cur_x;
                    DrawNumber(str, "lock_", Location + new Vector2(-(str.Length - 1) * 7, CurrentYCord+10), 0.35f, 14);
                }
            }
        }
        public void UpdateButton()
        {

            // Pulses the Play button scale between 0.75 and 0.85 by 0.01 per frame, about ten
            // frames each way. The tap test scales its hit box by the same value.
            if (up)
            {
                if (_scale_button + 0.01f < 0.85f)
                {
                    _scale_button += 0.01f;
                }
                else
                {
                    _scale_button = 0.85f;
                    up = false;
                }
            }
            else
            {

                if (_scale_button - 0.01f > 0.75)
                {
                    _scale_button -= 0.01f;
                }
                else
                {
                    _scale_button = 0.75f;
                    up = true;
                }
            }
        }
        void Target_Screen_Draw()
        {
            // The tween's Y slides the whole popup, and its X is used as an extra scale for the
            // booster icons.
            Vector2 Location = Vector2(0, _tweenObject.Location.Y);
            float extra_scale = _tweenObject.Location.X;
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(_textures[0], Vector2(Device_Width / 2, Device_Height / 2) + _tweenObject.Location, null, Color.White, 0, Vector2(_textures[0].Width / 2, _textures[0].Height / 2), Vector2(0.6F, 0.6F), SpriteEffects.None, 0);

            string level_text = calculateLevel + "";
            DrawNumber(level_text, "level_", Vector2(255, 175) + _tweenObject.Location, 0.55f, 25);
            // Popup stars are laid out in an arc: the outer ones are rotated ±11.5 degrees and set
            // 17.5 pixels lower than the middle one.
            switch (MainPage.Instance.adventure_starList_[calculateLevel - 1])
            {
                case 1:
                    spriteBatch.Draw(star[0],Vector2(158,271.5f) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-11.5f), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    break;
                case 2:
                    spriteBatch.Draw(star[0],Vector2(158,271.5f) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-11.5f), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0],Vector2(237.25f,254) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    break;
                case 3:
                    spriteBatch.Draw(star[0],Vector2(158,271.5f) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-11.5f), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0],Vector2(237.25f,254) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    spriteBatch.Draw(star[0],Vector2(315.25f,271.5f) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(11.5f), Vector2(star[0].Width / 2, star[0].Height / 2), 0.58f,SpriteEffects.None, 0);
                    break;
            }
            
            Location = Vector2(0, _tweenObject.Location.Y + 30);
            // Targets are centred in 75-pixel slots using integer math: with Device_Width 480 and
            // three targets, (480 - 225) / 2 = 127, so they sit at 127, 202 and 277.
            float totalWidth = (Device_Width - (GamePlay.Instance._list_of_target.Count) * 75) / 2;
            for (int i = 0; i < GamePlay.Instance._list_of_target.Count; i++)
            {
                GamePlay.Instance._list_of_target[i].Draw(spriteBatch, Vector2(totalWidth + (i) * 75, 325) + Location, 1.1f);
                str = GamePlay.Instance._list_of_target[i]._level_display_count + "";
                // Each target's count sits at the slot's lower right, shifted 8 pixels left per
                // extra digit.
                DrawNumber(str, "level_", Vector2(totalWidth + i * 75, 348) + Vector2(38-(str.Length-1)*8, 15) + Location, 0.375f, 17);
            }
            string[] power_string = { "Rotor", "Bomb", "Collect_Color_Blast" };
            float[] ex_scale = { 0.55f, 0.385f, 0.25f };
            // An active booster shows, in order, a selection mark, its remaining count, or
            // _assets[7] when it has none; an inactive booster draws _textures[14].
            for (int i = 0; i < 3; i++)
            {
                if (is_active_power[i])
                {
                    spriteBatch.Draw(_textures[2], Vector2(158 + (i * 95) - 15, 467)  + Location, null, Color.White, 0, Vector2(_textures[2].Width / 2, _textures[2].Height / 2), 0.6f + extra_scale, SpriteEffects.None, 0);
                    spriteBatch.Draw(_textures[13], Vector2(158 + (i * 95) - 15, 467)  + Location, GamePlay._sprites[power_string[i]]._source, Color.White, GamePlay._sprites[power_string[i]].angle, GamePlay._sprites[power_string[i]].center, ex_scale[i] + extra_scale, SpriteEffects.None, 0);
                    if (selected_power[i])
                    {
                        spriteBatch.Draw(GamePlay.Instance._assets[9], Vector2(168 + (i * 95), 480)  + Location, null, Color.White, 0, Vector2(GamePlay.Instance._assets[9].Width / 2, GamePlay.Instance._assets[9].Height / 2), 0.65f, SpriteEffects.None, 0);
                    }
                    else if (_power_count[i] > 0)
                    {
                        str = this._power_count[i] + "";
                        DrawNumber(str, "level_", Vector2(165 + (i * 95) - (str.Length - 1) * 8, 480)  + Location, 0.425F, 16);
                    }
                    else
                    {
                        spriteBatch.Draw(GamePlay.Instance._assets[7], Vector2(180 + (i * 95) - 15, 490)  + Location, null, Color.White, 0, Vector2(GamePlay.Instance._assets[7].Width / 2, GamePlay.Instance._assets[7].Height / 2), 0.65f, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    spriteBatch.Draw(_textures[14], Vector2(158 + (i * 95) - 15, 467)  + Location, null, Color.White, 0, Vector2(_textures[14].Width / 2, _textures[14].Height / 2), 0.6f + extra_scale, SpriteEffects.None, 0);
                }
            }
        }
        #endregion
        #region Update Functions
        public override void Update(GameTime gameTime)
        {
            // A pending update notice is shown once, and then the flag is cleared.
            if (ScreenManager.isNewVersionAvailable)
            {
                ScreenManager.isNewVersionAvailable = false;
                NewVersionPopUp();
            }
            _current_level_anim.Update();
            float tick = (float)gameTime.ElapsedGameTime.TotalSeconds;
            test_effect.ContinuousUpdate(gameTime);
            // Removes finished bursts while iterating; j steps back so the next effect is not
            // skipped.
            for (int j = 0; j < box_effect.Count; j++)
            {
                if (box_effect[j].Update(tick))
                {
                    box_effect.RemoveAt(j);
                    j--;
                }
            }
            // Once the star timeline ends, leftover tweens are killed. The unlock path then starts
            // the icon move, and the replay path gives touch back.
            if (star_complete.is_finished)
            {
                this.star_complete.is_finished = false;
                this.screenManager.tweenManager.killTarget(this._stars[0]);
                this.screenManager.tweenManager.killTarget(this._stars[1]);
                this.screenManager.tweenManager.killTarget(this._stars[2]);
                show_star = false;
                if (isMaxOpenLevel)
                {
                    InitializeIcon();
                }
                else
                {
                    can_detect_touch = true;
                }
            }
            else
            {
                for (int j = 0; j < this._stars.Length; j++)
                {
                    // A star counts when it lands exactly on (372, 192). It is then parked at
                    // (-300, -300) so it is counted only once.
                    if (this._stars[j].getPosition() == new Vector2(372, 192))
                    {
                        // Each landing plays the next numbered sound, so after ReInitialize a
                        // three-star award plays achieve_star1 to achieve_star3.
                        AudioManager.PlaySound("achieve_star" + _soundNumber);
                        _soundNumber++;
                        collected_star++;
                        box_effect.Add(new MonoParticleEffect("rect", Vector2(372, 192)));
                        // Every 20th star opens the star chest and wraps the counter: 19 becomes
                        // 20, then 0.
                        if (collected_star % 20 == 0)
                        {
                            collected_star = collected_star % 20;
                            isStarChestOpen = true;
                            DatabaseHelperClass HelpDatabase = new DatabaseHelperClass();
                            HelpDatabase.UpdatePowerInfo(0, 5, 1 + "", "");
                        }
                        this._stars[j].setPosition(Vector2(-300, -300));
                    }
                }
            }

            if (is_first_time)
            {
                // When the icon reaches iconFinal, the next level counts as unlocked: actualLevel
                // rises, the marker reappears and touch returns. An open popup delays this.
                if (_icon_move.Location == iconFinal && !isPlayScreen)
                {
                    can_detect_touch = true;
                    is_first_time = false;
                    actualLevel++;
                    _current_level_anim_scale = 0.6f;
                }
            }
            // Counters advance every frame whether or not anything is animating.
            if (animateIndex < 23)
            {
                animateIndex++;
            }
            else
            {
                animateIndex = 0;
            }
            rotation += 1f;
            rotation %= 360;
            // updateLevel must run before checkTapping, which resolves the tap it stored this
            // frame.
            updateLevel(gameTime);
            checkTapping();
            if (isPlayScreen)
            {
                // Level 7's booster help opens once the popup has settled at its resting offset.
                if (MainPage.LevelNumber == 7 && !assigned && this._tweenObject.Location == Vector2(0, 0))
                {
                    can_draw_help = true;
                    assigned = true;
                }
                UpdateButton();
            }
            _video_ad.UpdatePosition(gameTime);
            base.Update(gameTime);
        }
        private void InitializeIcon()
        {
            // Moves the icon from above actualLevel to above the next level over one second. For
            // example, at actualLevel 61 it starts at entry 60 and ends at entry 0 raised 3000
            // pixels.
            icon_transparency = 1;
            is_first_time = true;
            // These are map coordinates; setting icon_transparency to 1 makes Draw add the scroll
            // again.
            Vector2 Location = _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000);
            iconFinal = _levelPositions[actualLevel % 61] + Vector2(0, -(actualLevel / 61) * 3000) + Vector2(0, -60);
            Location = Location + Vector2(0, -60);
            screenManager.tweenManager.killTarget(_icon_move);
            this._icon_move.Equation = TweenEquations.easeNone;
            this._icon_move.Location = Location;
            this.screenManager.UpdateTween(this._icon_move, 2, 1f, this.iconFinal);
        }
        private void NewVersionPopUp()
        {
            // Builds an Android dialog on the activity and shows it through RunOnUiThread, since
            // Android dialogs must be shown from the UI thread.
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity1._instance);
            alert.SetTitle("Update Available");
            alert.SetMessage("We recommend you to update the game to the latest version for getting new levels and features.");
            alert.SetPositiveButton("Update Now", (senderAlert, args) =>
            {

                // Opens the store page for this package only if some installed app can handle the
                // intent.
                Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=" + Activity1._instance.ApplicationContext.PackageName);
                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                if (Activity1._instance.PackageManager.QueryIntentActivities(intent, 0).Count > 0)
                {
                    Activity1._instance.StartActivity(intent);
                }
            });
            // The dialog is not cancelable, so the user must pick a button; the negative button
            // restores full-screen mode.
            alert.SetCancelable(false);
            alert.SetNegativeButton("May be later", (senderAlert, args) =>
            {
                screenManager.Do_full_screen();
            });
            this.screenManager._activity.RunOnUiThread(() =>
            {
                alert.Show();
            });
        }
        public void updateLevel(GameTime gameTime)
        {
            // Drains every queued gesture each frame. While icon_transparency is 0, gestures are
            // read and dropped, so none pile up during the unlock move.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (icon_transparency != 0)
                {
                    switch (gesture.GestureType)
                    {
                        case GestureType.Tap:
                            // Tap priority: the login overlay, then the login and share buttons,
                            // then the chest panel, then the popup, then the map. Each level only
                            // runs when the ones before it did not apply.
                            if (can_detect_touch)
                            {
                                if (screenManager._activity.myfacebookvar.fb_login_start)
                                {
                                    if (screenManager._activity.myfacebookvar.is_successful_connected)
                                    {
                                        if (screenManager.checkPoints(Rectangle((Device_Width -160)/2+10, 615, 160, 60)))
                                        {
                                            // Closing the overlay resets the login state and calls
                                            // ReInitialize to pick up the new profile picture.
                                            screenManager._activity.myfacebookvar.fb_login_start = false;
                                            screenManager._activity.myfacebookvar.connecting_status = "";
                                            screenManager._activity.myfacebookvar.is_successful_connected = false;
                                            ReInitialize();
                                        }
                                    }
                                }
                                else
                                {
                                    if (screenManager.checkPoints(Vector2(320, 240), fb[0].Width, fb[0].Height))
                                    {
                                        screenManager._activity.myfacebookvar.LoginToFacebook();
                                    }
                                    else if (screenManager.checkPoints(Vector2(320, 310), fb[2].Width, fb[2].Height))
                                    {
                                        Xamarin.Facebook.Share.Widget.ShareDialog share = new Xamarin.Facebook.Share.Widget.ShareDialog(Activity1._instance);
                                        Xamarin.Facebook.Share.Model.ShareLinkContent.Builder builder = new Xamarin.Facebook.Share.Model.ShareLinkContent.Builder();
                                        builder.SetContentUrl(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.example.puzzlegame"));
                                        Xamarin.Facebook.Share.Model.ShareContent content = builder.Build();
                                        share.Show(content);
                                    }//if chest is opened
                                    else if (isChestRewardShow)
                                    {
                                        // Claim button: all three cards are applied and saved, the
                                        // source chest is closed, and the coin card's amount is
                                        // passed to RewardCoin.
                                        if (screenManager.checkPoints(Rectangle((Device_Width - 240) / 2, 640, 240, 70)))
                                        {
                                            AddPowersToArray();
                                            DatabaseHelperClass PowerDataBase = new DatabaseHelperClass();
                                            PowerDataBase.UpdateAllPower();
                                            if (clicked_reward == 0)
                                            {
                                                isStarChestOpen = false;
                                                PowerDataBase.UpdatePowerInfo(0, 5, 0 + "", "");
                                            }
                                            else if(clicked_reward ==1)
                                            {
                                                isToonChestOpen = false;
                                                PowerDataBase.UpdatePowerInfo(1, 5, 0 + "", "");
                                            }
                                            screenManager.RewardCoin(_reward_count[0]);
                                            isChestRewardShow = false;
                                            clicked_reward = -1;
                                        }
                                    }
                                    else if (isPlayScreen)
                                    {
                                        if (can_draw_help)
                                        {
                                            // While the help is up, only its close area responds.
                                            if (screenManager.checkPoints(Rectangle((Device_Width - 170) / 2, 640, 170, 60)))
                                            {
                                                can_draw_help = false;
                                            }
                                        }
                                        else
                                        {
                                            // These local sizes follow the pulsing scale so the
                                            // Play hit box matches the drawn button; they hide the
                                            // fields with the same names.
                                            int button_width = (int)(MainPage.Instance.button.Width * _scale_button);
                                            int button_height = (int)(MainPage.Instance.button.Height * _scale_button);
                                            if (screenManager.checkPoints(Rectangle((Device_Width - button_width) / 2, play_button_y - (button_height / 2), button_width, button_height)))
                                            {
                                                AudioManager.PlaySound("click");
                                                // Spends one of each selected booster and saves the
                                                // new count before switching screens.
                                                for (int i = 0; i < selected_power.Length; i++)
                                                {
                                                    if (selected_power[i])
                                                    {
                                                        this._power_count[i]--;
                                                        MainPage.UpdateDatabaseInfo(i, _power_count[i], 3, 0);
                                                    }
                                                }
                                                isPlayScreen = false;
                                                isTap = false;
                                                LevelPage.camefromLevelPage = true;
                                                GamePlay.Instance.retry_count = 0;
                                                // GamePlay receives the popup's level; retry_count
                                                // starts again from 0.
                                                GamePlay.levelNumber = this.calculateLevel;
                                                screenManager.setCurrentScreen(GamePlay.Instance, false, false);
                                            }
                                            else if(screenManager.checkPoints(Rectangle(_close_button_position.X,_close_button_position.Y,_textures[10].Width,_textures[10].Height)))
                                            {
                                                AudioManager.PlaySound("click");
                                                isTap = false;
                                                isPlayScreen = false;
                                                for (int i = 0; i < selected_power.Length; i++)
                                                {
                                                    this.selected_power[i] = false;
                                                }
                                            }
                                            else if ((int)screenManager.screen_orientation == 0)
                                            {

                                                // Portrait hit boxes are 60% of the slot texture,
                                                // centred at x 143, 238 and 333, and they follow the
                                                // popup's Y offset.
                                                int w = (int)(_textures[2].Width * 0.6f);
                                                int h = (int)(_textures[2].Height * 0.6f);
                                                for (int i = 0; i < 3; i++)
                                                {
                                                    if (screenManager.checkPoints(Rectangle((158+(i * 95)) -( w/2) - 15, 507 - (h / 2) + (int)(this._tweenObject.Location.Y) - 30, w, h + 15)))
                                                    {
                                                        // With uses left, a tap toggles selection. With
                                                        // none, an unlocked booster opens PowerAddScreen
                                                        // with index 5 + i, the same numbering
                                                        // AssignPowerSource gives Rocket, Bomb and Puzzle
                                                        // Cube.
                                                        if (_power_count[i] > 0)
                                                        {
                                                            this.selected_power[i] = !this.selected_power[i];
                                                        }
                                                        else
                                                        {
                                                            if (this.is_active_power[i])
                                                            {
                                                                PowerAddScreen.Instance._selected_power = 5 + i;
                                                                screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Other orientations use full-size boxes in a row
                                                // centred at x 335, 400 and 465.
                                                int w = (int)(_textures[2].Width * 1f);
                                                int h = (int)(_textures[2].Height * 1f);
                                                for (int i = 0; i < 3; i++)
                                                {
                                                    if (screenManager.checkPoints(Rectangle((335 + (i * 65)) - (w / 2), 347 - (h / 2) + (int)(this._tweenObject.Location.Y), w, h)))
                                                    {
                                                        if (_power_count[i] > 0)
                                                        {
                                                            this.selected_power[i] = !this.selected_power[i];
                                                        }
                                                        else
                                                        {
                                                            if (this.is_active_power[i])
                                                            {
                                                                PowerAddScreen.Instance._selected_power = 5 + i;
                                                                screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
                                                            }
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (!isTap)
                                    {
                                        // Map taps are checked against the fixed buttons first:
                                        // coins, exit, the two settings, the chests, free coins,
                                        // and the level arrows.
                                        if (screenManager.checkPoints(Rectangle(410, 10, 60, 60)))
                                        {
                                            screenManager.setCurrentScreen(BuyCoinsScreen.Instance, true, false);
                                        }
                                        else if (screenManager.checkPoints(Rectangle(5, 5, 65, 65)))
                                        {
                                            screenManager.ShowExitDialog();
                                        }
                                        else if (screenManager.checkPoints(Rectangle(85, 5, 65, 65)))
                                        {
                                            MainPage.Instance.UpdateButtons(5);
                                        }
                                        else if (screenManager.checkPoints(Rectangle(165, 5, 65, 65)))
                                        {
                                            MainPage.Instance.UpdateButtons(6);
                                        }
                                        else if (isStarChestOpen && screenManager.checkPoints(Rectangle(375, 181, _textures[6].Width, _textures[6].Height)))
                                        {
                                            InitializeChestReward(0);
                                        }
                                        else if (isToonChestOpen && screenManager.checkPoints(Rectangle(105, 115, 82, 28)))
                                        {
                                            InitializeChestReward(1);
                                        }
                                        else if (screenManager.checkPoints(Rectangle(5, 710, 150, 80)))
                                        {
                                            ScreenManager.free_coins = true;
                                            screenManager.ShowRewardedVideo();
                                        }
                                        else if (screenManager.checkPoints(Rectangle(20, 615, GamePlay.Instance._assets[10].Width, GamePlay.Instance._assets[10].Height)))
                                        {
                                            // The arrows step current_level_number between 1 and
                                            // MainPage.LevelNumber.
                                            if (current_level_number > 1)
                                            {
                                                current_level_number--;
                                            }
                                        }
                                        else if (screenManager.checkPoints(Rectangle(380, 615, GamePlay.Instance._assets[10].Width, GamePlay.Instance._assets[10].Height)))
                                        {
                                            if (current_level_number < MainPage.LevelNumber)
                                            {
                                                current_level_number++;
                                            }
                                        }
                                        else
                                        {
                                            // Any other tap is stored for checkTapping to test
                                            // against the level buttons.
                                            isTap = true;
                                            tappingPosition = gesture.Position;
                                        }
                                    }
                                }
                            }
                            // continue moves on to the next gesture; other gesture types leave the
                            // switch and are ignored.
                            continue;
                        case GestureType.FreeDrag:
                            if (!isPlayScreen)
                            {
                                // Dragging shifts the map by the finger's vertical movement,
                                // clamped to 0 to 56500; it is ignored while the popup is open.
                                CurrentYCord += gesture.Delta.Y;
                                if (CurrentYCord < 0)
                                {
                                    CurrentYCord = 0;
                                }
                                if (CurrentYCord > 56500)
                                {
                                    CurrentYCord = 56500;
                                }
                            }
                            continue;
                    }
                }
            }
        }
        private void AddPowersToArray()
        {
            // Applies each card's amount by name: coins go to MainPage.TotalCoins, in-game powers
            // to MainPage._power_count 0 to 4, and map boosters to this screen's _power_count 0 to
            // 2. Names not listed are skipped.
            for (int i = 0; i < text_reward.Length; i++)
            {
                switch(text_reward[i])
                {
                    case "Coin":
                        MainPage.TotalCoins += this._reward_count[i];
                        break;
                    case "Hammer":
                        MainPage._power_count[0] += this._reward_count[i];
                        break;
                    case "Row Cleaner":
                        MainPage._power_count[1] += this._reward_count[i];
                        break;
                    case "Col Cleaner":
                        MainPage._power_count[2] += this._reward_count[i];
                        break;
                    case "Crystal":
                        MainPage._power_count[3] += this._reward_count[i];
                        break;
                    case "Cube Changer":
                        MainPage._power_count[4] += this._reward_count[i];
                        break;
                    case "Rocket":
                        this._power_count[0] += this._reward_count[i];
                        break;
                    case "Bomb":
                        this._power_count[1] += this._reward_count[i];
                        break;
                    case "Puzzle Cube":
                        this._power_count[2] += this._reward_count[i];
                        break;
                }
            }
        }
        private void ParticleInit(MonoGame.Extended.TextureAtlases.TextureRegion2D textureRegion)
        {
        }
        private void ParticleInit1(MonoGame.Extended.TextureAtlases.TextureRegion2D textureRegion)
        {
        }
        #region ReInitialization
        private void ReInitializeNew()
        {
            // Puts the marker, icon and scroll on the highest unlocked level, capped at Max_Level.
            actualLevel = MainPage.LevelNumber;
            if(actualLevel>Max_Level)
            {
                actualLevel = Max_Level;
            }
            initialNumber_of_page = 0;
            _current_level_anim_scale = 0.6f;
            Vector2 Location = Vector2(0, 0);
            isTap = false;//avoid double touch
            this.icon_transparency = 1;
            this.is_first_time = false;
            // The icon sits 60 pixels above the level button. iconFinal is set to the same point,
            // so no move is pending.
            Location = _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000) + new Vector2(0, -60);
            iconFinal = (Location);
            screenManager.tweenManager.killTarget(_icon_move);
            this._icon_move.Equation = TweenEquations.easeNone;
            this._icon_move.Location = Location;

            current_level_number = MainPage.LevelNumber;
            // The arrow level starts at the current level, capped at the number of levels in the
            // episode table.
            if (current_level_number > Total_Levels_Currently_Available)
            {
                current_level_number = Total_Levels_Currently_Available;
            }
            Location = _levelPositions[(actualLevel - 1) % 61] + Vector2(0, -((actualLevel - 1) / 61) * 3000);
            // Levels below 8 keep the map at its bottom; higher levels are centred vertically.
            // With Device_Height 800, level 20 (y -168.65) gives 400 + 168.65 = 568.65.
            if (actualLevel < 8)
            {
                CurrentYCord = 0;
            }
            else
            {
                CurrentYCord = Device_Height / 2-Location.Y;
            }

        }
        int current_episode;
        /// <summary>
        /// 1 in normal use. 0 during the unlock path, where it hides the marker, pins the icon to
        /// screen space and makes updateLevel drop gestures.
        /// </summary>
        float icon_transparency;
        #endregion
        #endregion
        #region Generic Functions
        private void Load_BackGround(string path)
        {
            // Opens the file from the Android assets and decodes it with Texture2D.FromStream; the
            // using block closes the stream after decoding.
            using (Stream stream = Activity1._instance.Assets.Open(path))
            {
                _backGround = Texture2D.FromStream(screenManager.GraphicsDevice, stream);
            }
        }
        public void checkTapping()
        {
            // Resolves the tap stored by updateLevel against every level button while no popup is
            // open.
            if (isTap)
            {
                if (!isPlayScreen)
                {
                    for(int i=0;i<Max_Level;i++)
                    {
                        Vector2 Location = _levelPositions[i % 61] + Vector2(0, -(i / 61) * 3000);
                        // The hit box starts 22 pixels left of and 20 pixels above the button
                        // centre and is 47 by 43 pixels, built from the button_width and
                        // button_height fields.
                        if (screenManager.checkPoints(Rectangle((Convert.ToInt32(Location.X - (34) + 12)), (Convert.ToInt32(Location.Y + CurrentYCord - 20)), button_width + 12, button_height + 8), tappingPosition))
                        {
                            calculateLevel = 1+i;
                            // Only levels up to MainPage.LevelNumber open; a tap on a locked one
                            // clears isTap.
                            if (MainPage.LevelNumber >= calculateLevel)
                            {
                                AudioManager.PlaySound("click");
                                Call_Play_Screen(calculateLevel);
                                // break stops at the first hit. Misses clear isTap, but the loop
                                // keeps testing the saved position, so a later button can still
                                // match.
                                break;
                            }
                            else
                            {
                                isTap = false;
                            }
                        }
                        else
                        {
                            isTap = false;
                        }
                    }
                }
            }
        }
        private void Call_Play_Screen(int calculateLevel)
        {
            // Prepares GamePlay for the chosen level so the popup can show its targets: the
            // targets are cleared, GamePlay is re-initialised, and LevelMatrix loads the layout at
            // valid_levels[level - 1].
            GamePlay.Instance._list_of_target.Clear();
            GamePlay.Instance.Initialize();
            LevelMatrix.Instance.Level(GamePlay.Instance.valid_levels[calculateLevel - 1]);
            isPlayScreen = true;
            screenManager.tweenManager.killTarget(_tweenObject);
            // The popup starts 500 pixels above its rest position and drops to 0 with elastic
            // easing over 1.5 seconds.
            _tweenObject.Location =Vector2(0, -500);
            Timeline.createSequence().beginSequence().push(Tween.to(_tweenObject, 1, 1.5f).target(0).ease(TweenEquations.easeOutElastic)).end().start(screenManager.tweenManager);
        }
        #endregion
        public void onBackKey()
        {
            // Back closes an open popup; otherwise it returns to MainPage.
            if (isPlayScreen)
            {
                this.isPlayScreen = false;
                // As with the close button: the tap that opened the popup must not open it again.
                this.isTap = false;
                return;
            }
            this.screenManager.setCurrentScreen(MainPage.Instance, false, false);
        }
    }
}
