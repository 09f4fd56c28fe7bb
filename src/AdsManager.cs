/*
 * Shows full-screen ads from Unity Ads and falls back to an AdMob interstitial when the rewarded
 * placement isn't ready. Each shown ad is tied to the game: play pauses, sound mutes, the lab
 * layout is optionally saved and the game exits to the main menu, and ExitPause undoes this when
 * the ad ends. A per-frame timer throttles automatic ads and is reset whenever an ad is shown,
 * closed, finished or skipped. Reward requests set a static flag that the Unity result callback or
 * the AdMob close handler reads. The reward itself goes through the instance set in Awake.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour 
{	
	public static AdsManager instance {
		get {
			return _instance;
		}
	}

	private static AdsManager _instance   = null;

	/// <summary>
	/// Seconds of play between automatic ads; at 60 fps that is about 14,400 Update frames.
	/// </summary>
	private const float		  MAX_WAIT_TIME = 240.0f;
	private static float	  m_waitTime;

	static InterstitialAd     interstitial;
	static bool				  m_giveReward;
	static bool				  m_forceIgnoreUnity;
	static bool				  _isFirstLoadCall;

	public void Update()
	{
		// Accumulates frame time while this object is enabled, and keeps counting across scenes
		// because Awake makes the object persistent.
		m_waitTime += Time.deltaTime;
	}

	public static void ShowAdsIfTime()
	{
		if (m_waitTime > MAX_WAIT_TIME) {
			m_waitTime = 0f;
			ShowAds(true, false);
		}
	}

	public static void ShowAds(bool isInterstitial, bool needSave)
	{
		Debug.Log("ShowAds ShowAds ShowAds ShowAds");
		// Only non-interstitial calls earn a reward; HandleShowResult or HandleOnAdClosed reads
		// this flag later.
		m_giveReward = !isInterstitial;
		bool hideMenu = false;

		// Fallback path: an AdMob interstitial is shown only if it has already loaded. If none
		// exists, one is requested for next time. An existing one that is still loading is left
		// alone, so this call shows nothing.
		if (!Advertisement.IsReady ("rewardedVideo") || m_forceIgnoreUnity) {
			Debug.Log (string.Format ("Ads not ready for placement '{0}'", "rewardedVideo"));
			if (interstitial != null) {
				if (interstitial.IsLoaded ()) {
					interstitial.Show ();
					hideMenu = true;
				}
			} else {
				RequestInterstitial ();
			}
		} else {
			if (interstitial != null) {
				Debug.Log ("admob interstitial destroy!");
				// Discarded so a later fallback starts from a fresh request.
				interstitial.Destroy ();
				interstitial = null;
			}
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleShowResult;
			// Interstitial requests use the default placement; rewarded requests use the
			// rewardedVideo placement.
			if (isInterstitial) {
				Advertisement.Show (options);
			} else {
				Advertisement.Show ("rewardedVideo", options);
			}
			hideMenu = true;
		}


		if (hideMenu) {
			m_waitTime = 0f;
			if (Game.instance)
			{
				Game.instance.PauseFromAds(true);
			}
			SoundManager.MuteAllSounds(true);
			// The current mode is remembered so ExitPause can reload it once the ad ends.
			MainMenuGUI.SetLoadModeAfterAds(GameMode.GetGameMode());
			PauseMenu pauseMenu = GameObject.Find("Canvas").GetComponent<PauseMenu>();
			// Saving happens before ExitToMainMenu leaves the scene; only the three lab modes have
			// a save, and other modes skip it.
			if (needSave)
			{
				PlacementGrid placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid> ();
				if (GameMode.GetGameMode () == GameMode.M_LAB_SANDBOX) {
					placementGrid._SaveSandboxObjects ();
				} else if (GameMode.GetGameMode () == GameMode.M_LAB_STORY) {
					placementGrid._SaveObjects ();
				} else if (GameMode.GetGameMode () == GameMode.M_LAB_DESTROYER)
				{
					placementGrid._SaveDestroyerObjects();
				}
			}
			pauseMenu.ExitToMainMenu();
		}

	}



	static void RequestInterstitial()
	{
		// Keeps at most one interstitial object alive. It is cleared on close, on load failure, on
		// leaving the app, or when a Unity ad is shown.
		if (interstitial == null) {
		
			string adMobKey = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

			Debug.Log ("RequestInterstitial admob");
			interstitial = new InterstitialAd (adMobKey);

			interstitial.OnAdClosed += HandleOnAdClosed;
			interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
			interstitial.OnAdLoaded += HandleOnAdLoaded;
			interstitial.OnAdOpening += HandleOnAdOpening;
			
			AdRequest request = new AdRequest.Builder ().Build();
			interstitial.LoadAd (request);
		}
	}
	
	/// <summary>
	/// Runs after an AdMob interstitial is dismissed: it undoes the pause, drops the used ad,
	/// restarts the timer and grants a pending reward once by clearing the flag.
	/// </summary>
	public static void HandleOnAdClosed(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleOnAdClosed event received.");
		ExitPause ();
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = null;
		m_waitTime = 0f;
		if (m_giveReward) {
			_instance.RewardedUserAfterAds (false);
			m_giveReward = false;
		}
	}

	public static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleOnAdFailedToLoad event received.");
		interstitial.Destroy();
		interstitial = null;
		ExitPause ();
	}

	public static void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleOnAdLeavingApplication event received.");
		interstitial.Destroy();
		interstitial = null;
		ExitPause ();
	}

	public static void HandleOnAdLoaded(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("OnAdLoaded event received.");
	}

	public static void HandleOnAdOpening(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleOnAdOpening event received.");
	}

	private static void ExitPause()
	{
		if (Game.instance)
		{
			Game.instance.PauseFromAds(false);
		}
		SoundManager.MuteAllSounds(false);
		MainMenuGUI.LoadModeAfterAdsWhenReady();
	}

	/// <summary>
	/// Unity Ads result: only Finished grants the reward. Failed leaves the timer running, so the
	/// next ShowAdsIfTime call can retry at once.
	/// </summary>
	private static void HandleShowResult (UnityEngine.Advertisements.ShowResult result)
	{
		ExitPause ();
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			if (m_giveReward) {
				_instance.RewardedUserAfterAds (false);
			}
			m_waitTime = 0f;
			break;
		case ShowResult.Skipped:
			m_waitTime = 0f;
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// True when the Unity rewarded placement is ready, otherwise when an AdMob interstitial is
	/// loaded. A failed check also starts an interstitial request as a side effect.
	/// </summary>
	public static bool IsAdsAvailable()
	{
		if (!_isFirstLoadCall) {
			_isFirstLoadCall = true;
		}
		bool result = true;
		if (!m_forceIgnoreUnity) {
			result = Advertisement.IsReady ("rewardedVideo");
		}
		if (!result) {
			result = interstitial != null && interstitial.IsLoaded();
			if (!result)
			{
				RequestInterstitial();
			}
		}
		return result;
	}

	/// <summary>
	/// Persistence is applied before the duplicate check; a later copy destroys its own object, so
	/// _instance stays the first one.
	/// </summary>
	private void Awake() {
		DontDestroyOnLoad(gameObject);
		if (_instance != null) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
	}

	/// <summary>
	/// Grants extra starts through Game; every caller here passes false, so no new interstitial is
	/// requested.
	/// </summary>
	private void RewardedUserAfterAds(bool requestGoogleAds)
	{
		Game.AddFullStartsAfterAdsSucces ();
		if (requestGoogleAds) {
			RequestInterstitial ();
		}
	}








}
