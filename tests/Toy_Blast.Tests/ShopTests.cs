/*
 * Opens the coin shop from the map and taps its rows through the billing plugin. An unpaid answer
 * adds no coins, while paid answers credit coins, and one row also turns ads off, which stops a
 * later row from paying out. The try/finally restores the plugin answer and the ad flag, so later
 * tests in the shared fixture see unpaid purchases with ads on.
 */
using DBHelper;
using Plugin.InAppBilling;
using Shared;
using Toy_Blast.Code_Files;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("Game")]
    public class ShopTests
    {
        readonly GameFixture game;

        public ShopTests(GameFixture game)
        {
            this.game = game;
        }

        void OpenShop(int coins)
        {
            game.Run(() =>
            {
                LevelPage.Instance.isPlayScreen = false;
                MainPage.LevelNumber = 1;
                MainPage.TotalCoins = coins;
                // Ads start enabled, so the test can show that a purchase turns them off.
                AdManager.is_enable_ads = true;
            });
            game.OpenMap();
            game.Tap(440, 40);
            Assert.Same(BuyCoinsScreen.Instance, game.Screen);
        }

        void TapRow(int row)
        {
            // Rows are 90 apart from y = 143: row 0 is at 143, row 2 at 323 and row 6 at 683.
            game.Tap(365, 143 + row * 90);
        }

        [Fact]
        public void UnpaidPurchaseAddsNothingAndCloseReturnsToTheMap()
        {
            OpenShop(100);
            TapRow(0);
            Assert.Equal(100, game.Run(() => MainPage.TotalCoins));
            Assert.Contains("Purchase of 1000_coins was not paid", game.Output);
            game.Tap(430, 53);
            Assert.Same(LevelPage.Instance, game.Screen);
        }

        [Fact]
        public void PaidPurchasesCreditTheirCoinsAndRemoveAdsStopsTheLastRow()
        {
            OpenShop(100);
            // From here on the billing plugin answers every purchase as paid.
            CrossInAppBilling.Current.AnswerPaid = true;
            try
            {
                TapRow(1);
                // Row 1 adds 2500 coins and keeps ads on, while row 2 adds 5500 and turns them
                // off.
                Assert.Equal(2600, game.Run(() => MainPage.TotalCoins));
                Assert.True(game.Run(() => AdManager.is_enable_ads));
                TapRow(2);
                Assert.Equal(8100, game.Run(() => MainPage.TotalCoins));
                Assert.False(game.Run(() => AdManager.is_enable_ads));
                TapRow(6);
                // With ads already off, row 6 credits nothing, and the reload keeps both the coins
                // and the ad choice.
                Assert.Equal(8100, game.Run(() => MainPage.TotalCoins));
                game.Run(() => new DatabaseHelperClass().LoadGameData());
                Assert.False(game.Run(() => AdManager.is_enable_ads));
                Assert.Equal(8100, game.Run(() => MainPage.TotalCoins));
            }
            finally
            {
                CrossInAppBilling.Current.AnswerPaid = false;
                game.Run(() => AdManager.is_enable_ads = true);
            }
        }
    }
}
