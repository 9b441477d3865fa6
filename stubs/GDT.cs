// Stand-in for the reward-video ad SDK (Tencent.GDT); no ad service is reached. An ad "plays" at
// once: LoadAd reports it loaded and cached, ShowAD reports it shown, exposed, completed,
// rewarded and closed, in that order.
using System.Collections.Generic;

namespace Tencent.GDT
{
    public static class GDTSDKManager
    {
        public static void Init(string appId) { }
    }

    public class AdError
    {
    }

    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnVideoCached();
        void OnAdShown();
        void OnAdExposured();
        void OnRewarded(Dictionary<string, string> rewardData);
        void OnAdClicked();
        void OnVideoCompleted();
        void OnAdClosed();
        void OnError(AdError error);
    }

    public class RewardVideoAd
    {
        IRewardVideoAdListener listener;

        public RewardVideoAd(string posId) { }
        public void SetListener(IRewardVideoAdListener listener) => this.listener = listener;
        public void SetVideoMuted(bool muted) { }
        public void SetServerSideVerificationOptions(string userId, string customData) { }

        public void LoadAd()
        {
            listener.OnAdLoaded();
            listener.OnVideoCached();
        }

        public void ShowAD()
        {
            listener.OnAdShown();
            listener.OnAdExposured();
            listener.OnVideoCompleted();
            listener.OnRewarded(new Dictionary<string, string>());
            listener.OnAdClosed();
        }
    }
}
