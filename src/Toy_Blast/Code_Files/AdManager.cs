using System;
using System.Threading.Tasks;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using DBHelper;
using Plugin.InAppBilling;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>The ads (banner and rewarded video) and the in-app purchases of the coin shop.</summary>
    class AdManager : IRewardedVideoAdListener
    {
        /// <summary>False once a remove_ads product is bought.</summary>
        public static bool is_enable_ads = true;
        /// <summary>Coins a free-coins video gives.</summary>
        public const int video_coins = 10;
        const string rewarded_video_unit = "rewarded_video";
        readonly ScreenManager screenManager;
        public IRewardedVideoAd rewardedVideo;
        public AdView banner;

        public AdManager(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            banner = new AdView(Activity1._instance);
            rewardedVideo = MobileAds.GetRewardedVideoAdInstance(Activity1._instance);
            rewardedVideo.RewardedVideoAdListener = this;
        }

        public void LoadRewardedVideo()
        {
            rewardedVideo.LoadAd(rewarded_video_unit, new AdRequest.Builder().Build());
        }

        public void OnRewardedVideoAdLoaded()
        {
        }

        public void OnRewardedVideoStarted()
        {
            AudioManager.StopSounds();
        }

        /// <summary>The video was watched: a free power in a level, or free coins on the map.</summary>
        public void OnRewarded(IRewardItem reward)
        {
            if (!ScreenManager.free_coins)
            {
                return;
            }
            ScreenManager.free_coins = false;
            if (GamePlay.Instance.is_free_power)
            {
                GamePlay.Instance.GiveFreePower();
                return;
            }
            MainPage.TotalCoins += video_coins;
            new DatabaseHelperClass().UpdateAllPower();
            screenManager.RewardCoin(video_coins);
        }

        public void OnRewardedVideoAdClosed()
        {
            ScreenManager.can_load_reward_video = true;
        }

        /// <summary>
        /// Buys a product of the coin shop. When paid, the coins in its id ("2500_coins") are added and
        /// the remove_ads products turn the ads off; both are saved. True when paid.
        /// </summary>
        public async Task<bool> PurchaseItemAsync(string productId)
        {
            InAppBillingPurchase purchase = await CrossInAppBilling.Current.PurchaseAsync(productId, ItemType.InAppPurchase);
            if (purchase == null)
            {
                Console.WriteLine("Purchase of " + productId + " was not paid");
                return false;
            }
            if (int.TryParse(productId.Split('_')[0], out int coins))
            {
                MainPage.TotalCoins += coins;
            }
            DatabaseHelperClass database = new DatabaseHelperClass();
            if (productId.EndsWith("remove_ads"))
            {
                is_enable_ads = false;
                database.UpdateAds();
            }
            database.UpdateAllPower();
            return true;
        }
    }
}
