// Stand-in for the ad service: the Google Mobile Ads types (GoogleMobileAds.Api) and the Area730
// AdMob wrapper (Area730.Admob). Nothing is fetched: a requested ad is loaded at once, showing it
// prints it, raises OnInterstitialOpened and, when the viewer would close it a few seconds later
// (real time), OnInterstitialClosed, after OnRewardBasedVideoRewarded for a rewarded video watched to
// its end; a shown ad is used up. Banners print when shown or hidden.
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class InterstitialAd
    {
        internal bool loaded = true;

        public bool IsLoaded()
        {
            return loaded;
        }
    }

    public class RewardBasedVideoAd
    {
        internal bool loaded = true;

        public bool IsLoaded()
        {
            return loaded;
        }
    }

    public class BannerView
    {
        internal readonly AdPosition position;

        public BannerView(AdPosition position)
        {
            this.position = position;
            Show();
        }

        public void Show()
        {
            Console.WriteLine("Ad: banner shown at the " + position.ToString().ToLowerInvariant());
        }

        public void Hide()
        {
            Console.WriteLine("Ad: banner hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("Ad: banner destroyed");
        }
    }
}

namespace Area730.Admob
{
    public class AdmobManager
    {
        /// <summary>Real seconds an ad stays on screen before the viewer closes it.</summary>
        public const float ShowSeconds = 5f;

        private static AdmobManager _instance;
        private InterstitialAd _interstitial;
        private RewardBasedVideoAd _rewardVideo;

        static AdmobManager()
        {
            Engine.Resetting += () => _instance = null;
        }

        public static AdmobManager Instance
        {
            get { return _instance ?? (_instance = new AdmobManager()); }
        }

        public UnityEvent OnInterstitialOpened = new UnityEvent();
        public UnityEvent OnInterstitialClosed = new UnityEvent();
        public UnityEvent OnRewardBasedVideoRewarded = new UnityEvent();

        public InterstitialAd GetAdInterstitial()
        {
            return _interstitial;
        }

        public RewardBasedVideoAd GetAdRewardVideo()
        {
            return _rewardVideo;
        }

        public void RequestInterstitial()
        {
            _interstitial = new InterstitialAd();
        }

        public void RequestRewardBasedVideo()
        {
            _rewardVideo = new RewardBasedVideoAd();
        }

        public BannerView RequestBanner(AdPosition position)
        {
            return new BannerView(position);
        }

        public void ShowInterstitial()
        {
            if (_interstitial == null || !_interstitial.loaded) return;
            _interstitial.loaded = false;
            Show("interstitial", null);
        }

        public void ShowRewardedVideo()
        {
            if (_rewardVideo == null || !_rewardVideo.loaded) return;
            _rewardVideo.loaded = false;
            Show("rewarded video", OnRewardBasedVideoRewarded);
        }

        private void Show(string kind, UnityEvent watched)
        {
            Console.WriteLine("Ad: " + kind + " shown");
            OnInterstitialOpened.Invoke();
            Engine.After(ShowSeconds, true, () =>
            {
                if (_instance != this) return;
                Console.WriteLine("Ad: " + kind + " closed");
                watched?.Invoke();
                OnInterstitialClosed.Invoke();
            });
        }
    }
}
