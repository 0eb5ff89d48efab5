// Stand-in for Google Mobile Ads (Android.Gms.Ads), an ad service that can't be had here. Plain: a
// rewarded video that loads at once and, when shown, reports started, rewarded and closed to its
// listener, and a banner that never shows. It shows nothing.
using Android.Content;
using Android.Gms.Ads.Reward;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : Android.Views.View
    {
        public AdView(Context context)
        {
        }
        public bool IsShown => false;
        public void LoadAd(AdRequest request)
        {
        }
    }

    public static class MobileAds
    {
        public static IRewardedVideoAd GetRewardedVideoAdInstance(Context context)
        {
            return new RewardedVideoAd();
        }
    }
}

namespace Android.Gms.Ads.Reward
{
    public interface IRewardItem
    {
        int Amount { get; }
        string Type { get; }
    }

    public interface IRewardedVideoAdListener : Android.Runtime.IJavaObject
    {
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoStarted();
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
    }

    public interface IRewardedVideoAd
    {
        IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        bool IsLoaded { get; }
        void LoadAd(string adUnitId, AdRequest request);
        void Show();
    }

    class RewardItem : IRewardItem
    {
        public int Amount => 1;
        public string Type => "reward";
    }

    class RewardedVideoAd : IRewardedVideoAd
    {
        public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Loads at once, ignoring the unit and request, where the real ad loads over the network
        /// and reports later.
        /// </summary>
        public void LoadAd(string adUnitId, AdRequest request)
        {
            IsLoaded = true;
            RewardedVideoAdListener?.OnRewardedVideoAdLoaded();
        }

        public void Show()
        {
            if (!IsLoaded)
            {
                return;
            }
            IsLoaded = false;
            // The real ad calls these as the video plays and closes; here all three run at once,
            // in order.
            RewardedVideoAdListener?.OnRewardedVideoStarted();
            RewardedVideoAdListener?.OnRewarded(new RewardItem());
            RewardedVideoAdListener?.OnRewardedVideoAdClosed();
        }
    }
}
