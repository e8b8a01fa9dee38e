/*
 * Decides when ads appear: an interstitial on a timer, on the first run or on request, and a
 * rewarded video on request. It calls AdMobControllerGM.instance throughout, so that object must
 * exist by this object's Start. While an interstitial is open, time and audio are paused; after it
 * closes, or after a rewarded video completes, the next ad is requested. Debug builds show an
 * in-scene placeholder panel instead and never request a real ad.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;




public class MIBEVO_Show : MonoBehaviour {
	
	public float timer = 240f;
	public bool show_on_first_run;
	private static bool first_time_shown = false;

	public static MIBEVO_Show Instance;

	public bool show_on_timer;	
	float timer_val;
	/// <summary>
	/// Records that the game was already paused when an interstitial opened.
	/// </summary>
	bool isPause;

	GameObject adCanvasGO;
	Button fakeAdevertButton;
	Text fakeAdevertText;
	
	public static bool IncentivizedAvailable {
        get
        {
			return AdMobControllerGM.instance.isAvailableRewardVideo;
		}
	}
	
	/// <summary>
	/// Raised only through OnComleteRewardVideo, so a debug build's placeholder never raises it.
	/// </summary>
	public static event Action IncentivizedComplited;
	public static event Action IncentivizedIncomplited;

	
	void Awake () {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
			Instance = this;
        }
        else if (Instance != this)
		{
            Destroy(this.gameObject);
            // Returning here keeps a duplicate from looking up children and hooking the close
            // button.
            return;
        }


		timer_val = timer;

		EventSystem cur_vent = EventSystem.current;
		if (cur_vent == null)
		{
			Debug.LogError("It seems that the scene doesn't have EventSystem.");
		}
		// Needs a child "AdCanvas" holding "FakeMessageText" and "CloseButton"; the panel starts
		// hidden.
		adCanvasGO = transform.Find("AdCanvas").gameObject;
		fakeAdevertText = adCanvasGO.transform.Find("FakeMessageText").GetComponent<Text>();
		fakeAdevertButton = adCanvasGO.transform.Find("CloseButton").GetComponent<Button>();
		fakeAdevertButton.onClick.AddListener(CloseFakeAd);
		CloseFakeAd();		
	}
	
	private void ShowFakeAd(string message) {
		adCanvasGO.SetActive(true);
		fakeAdevertText.text = message;
	}

	private void CloseFakeAd() {
		adCanvasGO.SetActive(false);
	}

	public void OnComleteRewardVideo() {
		if (IncentivizedComplited != null)
			IncentivizedComplited();
		// A new rewarded video is requested after each one is watched.
		AdMobControllerGM.instance.LoadRewardedVideo();
	}
	
	private void InitializeIncentivized() {
		Debug.Log("InitializeIncentivized");
       
		AdMobControllerGM.instance.AddListenerToComleteRewardVideo(OnComleteRewardVideo);
		AdMobControllerGM.instance.LoadRewardedVideo();
    }

	private void OnShowInterstitial() {
		PauseOn();
	}

	private void OnHideInterstitial() {
		PauseOff();
		AdMobControllerGM.instance.LoadInterstitial();
	}

	private void InitializeInterstitial() {
		Debug.Log("InitializeInterstitial");
		AdMobControllerGM.instance.AddListenerToShowInterstitial(OnShowInterstitial);
		AdMobControllerGM.instance.AddListenerToHideInterstitial(OnHideInterstitial);
    }
	
	
	/// <summary>
	/// The show and hide listeners are registered before the first interstitial load, so a fast
	/// load still pauses and resumes correctly.
	/// </summary>
	void Start() {		
        InitializeInterstitial();
        InitializeIncentivized();
        if (show_on_first_run && !first_time_shown)
        {
          ShowNow();
        }
		AdMobControllerGM.instance.LoadInterstitial();
	}

    void PauseOn()
    {
        if (Time.timeScale == 0f)
            isPause = true;
        Time.timeScale = 0f;
        AudioListener.volume = 0f;
    }

    /// <summary>
    /// Restores timeScale 0 if the game was paused before the ad. If timeScale was 0 when the ad
    /// opened, it goes back to 0 on close, not 1.
    /// </summary>
    void PauseOff()
    {
        Time.timeScale = 1f;
        if (isPause)
        {
            Time.timeScale = 0f;
            isPause = false;
        }
        AudioListener.volume = 1f;
    }

    /// <summary>
    /// The countdown runs only when show_on_timer is set; ShowNow restarts it.
    /// </summary>
    void Update()
    {
        if (!show_on_timer)
            return;
        timer_val -= Time.deltaTime;
        if (timer_val <= 0)
            ShowNow();
    }

    public void ShowNow()
	{	
		// The timer restarts on every attempt, in a debug build too and even when no interstitial
		// is loaded.
		if (show_on_timer)
			timer_val = timer;
		if (Debug.isDebugBuild)
		{
			ShowFakeAd("Interstitial");
			return;
		}
		Debug.Log("try ShowInterstitial isAvailableInterstitial="+AdMobControllerGM.instance.isAvailableInterstitial);

		if (AdMobControllerGM.instance.isAvailableInterstitial) {
			Debug.Log("send ShowInterstitial");
			AdMobControllerGM.instance.ShowInterstitial();
		}
		
        return;
    }
	
	public void ShowIncentivized()
	{
		
		if (Debug.isDebugBuild)
		{
			ShowFakeAd("Incentivized");
			return;
		}
		Debug.Log("try ShowRewardedVideo isAvailableRewardVideo="+AdMobControllerGM.instance.isAvailableRewardVideo);
		if (AdMobControllerGM.instance.isAvailableRewardVideo) {
		    Debug.Log("send ShowRewardedVideo");
			AdMobControllerGM.instance.ShowRewardedVideo();
		}
        return;
    }

	public void ShowTopBanner() {
		AdMobControllerGM.instance.ShowTopBanner();
	}

	/// <summary>
	/// Hides whichever banner AdMobControllerGM holds, top or bottom.
	/// </summary>
	public void HideTopBanner() {
		AdMobControllerGM.instance.HideBanner();
	}

	
}
