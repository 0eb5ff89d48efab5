/*
 * Drives the level map through screen taps and checks the state behind it: level popups and their
 * targets, the player marker after scrolling, booster toggles and purchases, the level 7 booster
 * unlock, sound and music settings, reward videos, the star chest, login and share, the update
 * prompt, and saved data. MapAt resets the shared statics each test needs and then opens the map,
 * and OpenPopup taps and waits until the popup's tween has come to rest. Persistence is checked by
 * calling DatabaseHelperClass.LoadGameData after a change and asserting that the in-memory values
 * read back unchanged.
 */
using System.Linq;
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Toy_Blast.Code_Files;
using TweenAccesors;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class MapTests
    {
        readonly GameFixture game;

        public MapTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>The map, with the player at level, coins and boosters (all unlocked when counts are given).</summary>
        void MapAt(int level, int coins = 500, params int[] boosters)
        {
            game.Run(() =>
            {
                // Clears the play-screen flag that earlier tests in the shared fixture may have
                // left set.
                LevelPage.Instance.isPlayScreen = false;
                MainPage.LevelNumber = level;
                MainPage.TotalCoins = coins;
                for (int i = 0; i < 3; i++)
                {
                    LevelPage.Instance._power_count[i] = boosters.Length > 0 ? boosters[i] : 0;
                    LevelPage.Instance.is_active_power[i] = boosters.Length > 0;
                }
            });
            game.OpenMap();
        }

        void OpenPopup(float x, float y)
        {
            game.Tap(x, y);
            // The popup counts as open once LevelPage's private _tweenObject reaches Vector2.Zero,
            // with a bound of 200 on the wait.
            Assert.True(game.WaitUntil(() => GameFixture.Field<TweenObject>(LevelPage.Instance, "_tweenObject").Location == Vector2.Zero, 200));
        }

        [Fact]
        public void OpenLevelShowsItsPopupAndLockedLevelDoesNothing()
        {
            MapAt(1);
            // At level 1 this tap must not open a popup, so isPlayScreen stays false.
            game.Tap(326, 611);
            Assert.False(game.Run(() => LevelPage.Instance.isPlayScreen));
            OpenPopup(355, 712);
            Assert.Equal(1, game.Run(() => LevelPage.Instance.calculateLevel));
            // Each target is read as name plus display count, so both the goals and their amounts
            // are checked.
            Assert.Equal(new[] { "Move_Block1:10", "Move_Block2:10" }, game.Run(() => GamePlay.Instance._list_of_target.Select(t => t._name + ":" + t._level_display_count).ToArray()));
            // Back closes the popup but stays on the map screen.
            game.Run(() => game.Manager.onBackKey());
            Assert.False(game.Run(() => LevelPage.Instance.isPlayScreen));
            Assert.Same(LevelPage.Instance, game.Screen);
        }

        [Fact]
        public void MarkerStandsAboveTheCurrentLevelAfterTheMapWasScrolled()
        {
            MapAt(10);
            game.Drag(240, 200, 500);
            game.OpenMap();
            // The marker is expected to sit 60 units above level 10 even though the map was
            // dragged before it was reopened.
            Assert.Equal(new Vector2(0, -60), game.MarkerFromLevel(10));
        }

        [Fact]
        public void BoosterTogglesAndOneWithNoneLeftIsBoughtForCoins()
        {
            // Booster 0 has one use and boosters 1 and 2 have none, with 1000 coins to buy with.
            MapAt(2, 1000, 1, 0, 0);
            OpenPopup(326, 611);
            game.Tap(143, 480);
            Assert.True(game.Run(() => LevelPage.Instance.selected_power[0]));
            // The second booster has no uses, so its tap opens the purchase screen, which numbers
            // it 6.
            game.Tap(238, 480);
            Assert.Same(PowerAddScreen.Instance, game.Screen);
            Assert.Equal(6, game.Run(() => PowerAddScreen.Instance._selected_power));
            game.Tap(240, 530);
            Assert.Same(LevelPage.Instance, game.Screen);
            Assert.True(game.Run(() => LevelPage.Instance.isPlayScreen));
            // The price is taken from PowerAddScreen.price[6] rather than a literal, so the check
            // follows any price change.
            Assert.Equal(1000 - PowerAddScreen.price[6], game.Run(() => MainPage.TotalCoins));
            // Reloading from the database and seeing the same count and coins shows the purchase
            // was stored as well as applied.
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.Equal(1, game.Run(() => LevelPage.Instance._power_count[1]));
            Assert.Equal(1000 - PowerAddScreen.price[6], game.Run(() => MainPage.TotalCoins));
        }

        [Fact]
        public void PurchaseWithTooFewCoinsBuysNothing()
        {
            // Ten coins and no uses of any booster, so buying the third one has to fail.
            MapAt(2, 10, 0, 0, 0);
            OpenPopup(326, 611);
            game.Tap(333, 480);
            Assert.Same(PowerAddScreen.Instance, game.Screen);
            game.Tap(240, 530);
            // A failed purchase keeps the purchase screen open and changes neither coins nor
            // counts; the tap that follows closes it.
            Assert.Same(PowerAddScreen.Instance, game.Screen);
            Assert.Equal(10, game.Run(() => MainPage.TotalCoins));
            Assert.Equal(0, game.Run(() => LevelPage.Instance._power_count[2]));
            game.Tap(395, 195);
            Assert.Same(LevelPage.Instance, game.Screen);
        }

        [Fact]
        public void LevelSevenUnlocksTheBoostersOnceWithOneUseEach()
        {
            // MapAt gives no booster counts, so all three start inactive at 0; opening the map at
            // level 7 turns each on with one use.
            MapAt(7);
            Assert.Equal(new[] { true, true, true }, game.Run(() => LevelPage.Instance.is_active_power.ToArray()));
            Assert.Equal(new[] { 1, 1, 1 }, game.Run(() => LevelPage.Instance._power_count.ToArray()));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.True(game.Run(() => LevelPage.Instance.is_active_power[2]));
        }

        [Fact]
        public void SoundAndMusicButtonsToggleAndSaveTheChoice()
        {
            MapAt(1);
            // A sound is started first, so turning sound off has something to stop.
            game.Run(() => AudioManager.PlaySound("click"));
            game.Tap(117, 37);
            // settingArray[0] set to 1 marks sound off, and every playing sound is stopped.
            Assert.Equal(1, game.Run(() => MainPage.settingArray[0]));
            Assert.Empty(game.Run(() => AudioManager.playing.ToArray()));
            game.Tap(197, 37);
            Assert.False(game.Run(() => AudioManager.IsMusicPlaying));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            // Both choices survive the reload as 1.
            Assert.Equal(new[] { 1, 1 }, game.Run(() => MainPage.settingArray.ToArray()));
            // Toggling both again starts the music once more, which leaves the shared fixture with
            // music on.
            game.Tap(117, 37);
            game.Tap(197, 37);
            Assert.True(game.Run(() => AudioManager.IsMusicPlaying));
        }

        [Fact]
        public void FreeCoinsVideoAddsCoinsThatFlyToTheCounter()
        {
            MapAt(1, 100);
            // The reward video has to finish loading, with a bound of 10, before the tap can play
            // it.
            Assert.True(game.WaitUntil(() => game.Manager.IsRewardLoaded(), 10));
            game.Tap(80, 750);
            // TotalCoins gains AdManager.video_coins at once, while the flying coins only update
            // the counter display once their list has emptied.
            Assert.Equal(100 + AdManager.video_coins, game.Run(() => MainPage.TotalCoins));
            Assert.True(game.WaitUntil(() => game.Manager._coin_reward._coins.Count == 0, 200));
            Assert.Equal(100 + AdManager.video_coins, game.Run(() => game.Manager._coin_reward.coinCount));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.Equal(100 + AdManager.video_coins, game.Run(() => MainPage.TotalCoins));
        }

        [Fact]
        public void OpenStarChestGivesCoinsAndTwoDifferentPowers()
        {
            MapAt(1, 100);
            // The chest is forced open instead of being earned through play.
            game.Run(() => LevelPage.isStarChestOpen = true);
            game.Tap(400, 189);
            string[] prizes = game.Run(() => GameFixture.Field<string[]>(LevelPage.Instance, "text_reward").ToArray());
            Assert.Equal("Coin", prizes[0]);
            Assert.NotEqual(prizes[1], prizes[2]);
            int coins = game.Run(() => GameFixture.Field<int[]>(LevelPage.Instance, "_reward_count")[0]);
            // Powers are summed over both MainPage and LevelPage counts, so the check holds
            // wherever the two prize powers are stored.
            int before = game.Run(() => MainPage._power_count.Sum() + LevelPage.Instance._power_count.Sum());
            game.Tap(240, 675);
            // Collecting closes the chest, adds the coin prize and exactly two power uses, and the
            // reload keeps both the closed chest and the coins.
            Assert.False(game.Run(() => LevelPage.isStarChestOpen));
            Assert.Equal(100 + coins, game.Run(() => MainPage.TotalCoins));
            Assert.Equal(before + 2, game.Run(() => MainPage._power_count.Sum() + LevelPage.Instance._power_count.Sum()));
            game.Run(() => new DatabaseHelperClass().LoadGameData());
            Assert.False(game.Run(() => LevelPage.isStarChestOpen));
            Assert.Equal(100 + coins, game.Run(() => MainPage.TotalCoins));
        }

        [Fact]
        public void LoginShowsTheConnectedButtonThenTheLogoutIconAndShareIsPrinted()
        {
            MapAt(1);
            game.Tap(390, 270);
            // The same button first connects, and after the login finishes it shows the logout
            // icon (status 1); tapping it again sets the status back to 0.
            Assert.True(game.Run(() => Activity1._instance.myfacebookvar.is_successful_connected));
            game.Tap(250, 645);
            Assert.False(game.Run(() => Activity1._instance.myfacebookvar.fb_login_start));
            Assert.Equal(1, game.Run(() => Activity1._instance.myfacebookvar.login_status_button));
            game.Tap(390, 270);
            Assert.Equal(0, game.Run(() => Activity1._instance.myfacebookvar.login_status_button));
            game.Tap(390, 340);
            // Sharing writes a line starting with "Share:" and the store address to the fixture's
            // output.
            Assert.Contains("Share: https://play.google.com/store/apps/details?id=", game.Output);
        }

        [Fact]
        public void NewerStoreVersionAsksOnceToUpdate()
        {
            MapAt(1);
            // The map is opened twice with frames in between, to check that the prompt is not
            // repeated.
            game.Frames(3);
            game.OpenMap();
            game.Frames(3);
            // Splitting on the marker and skipping the first part leaves one part per occurrence;
            // for example, one prompt gives two parts, so one remains, and Single requires exactly
            // that.
            Assert.Single(game.Output.Split("== Update Available ==").Skip(1));
            // After answer "2" the window is back in fullscreen.
            game.Answer("2");
            Assert.True(game.Run(() => Activity1._instance.Window.Flags.HasFlag(Android.Views.WindowManagerFlags.Fullscreen)));
        }

        [Fact]
        public void SavedStateSurvivesARestart()
        {
            // Saves level, stars, coins, powers and two power-info rows, then overwrites level,
            // coins and stars in memory, so only LoadGameData can restore them.
            game.Run(() =>
            {
                var database = new DatabaseHelperClass();
                MainPage.LevelNumber = 5;
                MainPage.Instance.adventure_starList_[3] = 2;
                database.UpdateLevel(4, 2);
                MainPage.TotalCoins = 321;
                MainPage._power_count[3] = 9;
                LevelPage.Instance._power_count[1] = 4;
                database.UpdateAllPower();
                database.UpdatePowerInfo(1, 5, "1", "");
                database.UpdatePowerInfo(5, 5, "13", "");
                MainPage.LevelNumber = 1;
                MainPage.TotalCoins = 0;
                MainPage.Instance.adventure_starList_[3] = 0;
                database.LoadGameData();
            });
            Assert.Equal(5, game.Run(() => MainPage.LevelNumber));
            Assert.Equal(2, game.Run(() => MainPage.Instance.adventure_starList_[3]));
            Assert.Equal(321, game.Run(() => MainPage.TotalCoins));
            Assert.Equal(9, game.Run(() => MainPage._power_count[3]));
            Assert.Equal(4, game.Run(() => LevelPage.Instance._power_count[1]));
            // The two UpdatePowerInfo rows come back as the toon chest flag and the collected star
            // count of 13.
            Assert.True(game.Run(() => LevelPage.isToonChestOpen));
            Assert.Equal(13, game.Run(() => LevelPage.collected_star));
        }
    }
}
