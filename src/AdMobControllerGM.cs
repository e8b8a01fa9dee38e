/*
 * Wraps the AdMob manager singleton so other scripts can load and show banners, interstitials and
 * rewarded videos through one persistent object. The Awake singleton check keeps the first copy
 * across scene loads and destroys later ones. Availability checks ask the manager for its current
 * ad objects, and listener methods attach callbacks to the manager's events.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;
using Area730.Admob;

public class AdMobControllerGM : MonoBehaviour {
	
	public static AdMobControllerGM instance;
	
	/// <summary>
	/// Reads false when the manager has no interstitial object yet; otherwise it reports whether
	/// that ad has finished loading.
	/// </summary>
	public bool isAvailableInterstitial {
		get {
			InterstitialAd ad = AdmobManager.Instance.GetAdInterstitial();
			if (ad != null)
				return ad.IsLoaded();
			return false;
		}
	}
	
	public bool isAvailableRewardVideo {
		get {
			RewardBasedVideoAd ad = AdmobManager.Instance.GetAdRewardVideo();
			if (ad != null)
				return ad.IsLoaded();
			return false;
		}
	}
	
	void Awake() {
		// проверка на наличие такого объекта
		if (instance == null)
		{
			instance = this; 
			DontDestroyOnLoad(this.gameObject);
		}
		else if (instance != this)
		{
			Destroy(this.gameObject);
		}
    }



	/// <summary>
	/// Holds the one banner this controller shows; each Show call destroys the old banner before
	/// requesting a new one.
	/// </summary>
	private BannerView banner;

	public void ShowTopBanner() {
		if (banner != null)
			banner.Destroy();
		banner = AdmobManager.Instance.RequestBanner(AdPosition.Top);
	}

	public void ShowBottomBanner() {
		if (banner != null)
			banner.Destroy();
		banner = AdmobManager.Instance.RequestBanner(AdPosition.Bottom);
	}

	/// <summary>
	/// Only hides the banner and keeps the reference, so the next Show call still destroys it.
	/// </summary>
	public void HideBanner() {
		if (banner != null)
			banner.Hide();
	}


	public void LoadInterstitial() {
		AdmobManager.Instance.RequestInterstitial();
	}

	public void ShowInterstitial() {
		AdmobManager.Instance.ShowInterstitial();
	}

	public void LoadRewardedVideo() {
		AdmobManager.Instance.RequestRewardBasedVideo();
	}

	public void ShowRewardedVideo() {
		AdmobManager.Instance.ShowRewardedVideo();
	}

	public void AddListenerToComleteRewardVideo(UnityAction completeEvent) {
		AdmobManager.Instance.OnRewardBasedVideoRewarded.AddListener(completeEvent);
	}

	public void AddListenerToShowInterstitial(UnityAction showEvent) {
		AdmobManager.Instance.OnInterstitialOpened.AddListener(showEvent);
	}

	public void AddListenerToHideInterstitial(UnityAction hideEvent) {
		AdmobManager.Instance.OnInterstitialClosed.AddListener(hideEvent);
	}



}
