/*
 * Keeps one AdMob controller alive across scenes. Awake keeps only the first instance and reads
 * the "no_ads" preference into isPremium. Start calls Init, which schedules the banner, starts the
 * rate-limit clock and requests an interstitial. ShowInterstital limits shows by comparing
 * showNotOftenSec with lastShowTime. If no ad is ready, it requests one and listens for the
 * received event, whose handler displays the ad, resets the clock and queues the next request.
 */
using UnityEngine;
using Prime31;

public class AdmobManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance's Awake, since later copies destroy themselves; other scripts
	/// reach the manager through this field.
	/// </summary>
	public static AdmobManager instance;
	
	public string smartSizeBunnerAdIdAndroid = "xx-xxx-xxx-000/000";
	public AdMobAdPlacement smartSizeBunnerPosition = AdMobAdPlacement.BOTTOM_CENTER;
	public bool showSmartBunnerOnStart = true;

	// fullscreen
	public string fullScreenBunnerAndroid = "xx-xxx-xxx-000/000";
	public bool showFullScreenBunnerOnStart = true;
	/// <summary>
	/// Minimum number of seconds between limited interstitials, compared against Time.fixedTime
	/// minus lastShowTime.
	/// </summary>
	public float showNotOftenSec = 60;
	private float lastShowTime;
	/// <summary>
	/// Incremented by each ShowInterstital call that passes the premium checks and zeroed by
	/// ResetTimeAntCounter.
	/// </summary>
	private int requestCount = 0;
    private int appStartAmount;

	public bool isPremium;
	
	void Awake() {
		if(instance != null){
			// Destroy takes effect at the end of the frame, so the return below stops the
			// duplicate from replacing instance in the meantime.
			GameObject.Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		// Only the exact string "true" marks the player as premium.
		if(PlayerPrefs.HasKey("no_ads")){
			if(PlayerPrefs.GetString("no_ads") == "true"){
				isPremium = true;
				return;
			}
		}		
	}
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public void ShowMoreGames () {
	}
	
	public void Init(){
		// Invoke calls by name, which reaches the parameterless Show and so places the banner at
		// the bottom one second after start.
		if(showSmartBunnerOnStart) Invoke("Show", 1);
		// Starts the clock ten seconds in the past: with fixedTime 2, lastShowTime is -8, so the
		// default 60-second limit first allows a show once fixedTime passes 52.
		lastShowTime = Time.fixedTime - 10;
		LoadInterstital();
		
		// On the first launch the key is absent, so it is created and the method returns; the
		// show-on-start hook is only attached from the next launch on.
		if(!PlayerPrefs.HasKey("canShowAd")) {
			PlayerPrefs.SetString("canShowAd", "true");
			return;
		}
		
		if(showFullScreenBunnerOnStart) {
			if(PlayerPrefs.HasKey("canShowAd")) {
				// The handler displays the interstitial as soon as the one requested above
				// arrives.
				AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
			}
		}
	}
	
	private void SetDelayForShowAds() {
		PlayerPrefs.SetInt("StartApplAmount", PlayerPrefs.GetInt("StartApplAmount", 0)+1);
        appStartAmount = PlayerPrefs.GetInt("StartApplAmount");
		
        if(appStartAmount == 1){
            showNotOftenSec = 5;
        }else if(appStartAmount == 2){
            showNotOftenSec = 4;
        }else if(appStartAmount == 3){
            showNotOftenSec = 3;
        }else if(appStartAmount == 4){
            showNotOftenSec = 2;
        }else if(appStartAmount > 4){
            showNotOftenSec = 1;
        }
    }
	
	void interstitialReceivedAdEvent() {
		// Unsubscribing first means each subscription shows at most one ad; the reload queued
		// below will not display itself unless ShowInterstital subscribes again.
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;	
			AdMobAndroid.displayInterstitial();
			ResetTimeAntCounter();
			Invoke("LoadInterstital", 2);
	}
	
	public void LoadInterstital(){
		if(isPremium) {
			if(!AdMobAndroid.isInterstitialReady()) return;
		}
		// Readiness of the requested ad is later checked with isInterstitialReady or reported
		// through interstitialReceivedAdEvent.
		AdMobAndroid.requestInterstitial(fullScreenBunnerAndroid);		
	}
	
	void ResetTimeAntCounter() {
		lastShowTime = Time.fixedTime;
		requestCount = 0;		
	}
	
	public void ShowInterstital(bool showImmediately = false) {
		
		print ("try Sho ad");
		if(isPremium) return;
		
		if(PlayerPrefs.HasKey("no_ads")){
			if(PlayerPrefs.GetString("no_ads") == "true"){
				return;
			}
		}

		requestCount++;
		
		// Strictly greater: with lastShowTime 10 and showNotOftenSec 60, a call at fixedTime 70 is
		// still blocked.
		bool timeIsUp = Time.fixedTime - lastShowTime > showNotOftenSec;
		bool intIsReady = AdMobAndroid.isInterstitialReady();
		
		// showImmediately skips the time limit but still needs a loaded ad.
		if(timeIsUp || showImmediately){
			print ("SHOW FS");
			
			if(!intIsReady) {
				LoadInterstital();
				// Removing before adding keeps exactly one subscription, even when this runs
				// several times while an ad is loading.
				AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
				AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
			} else {
				// An immediate show leaves the clock untouched, so it does not push back the next
				// limited show.
				if(!showImmediately) ResetTimeAntCounter();
				// Queues a fresh request two seconds later so another ad is loading after this one
				// is displayed.
				Invoke("LoadInterstital", 2f);
				AdMobAndroid.displayInterstitial();
			}
			
		}
	}
	
	public void Show() {
		Show(false);
	}
	
	public void Show(bool isTop) {
		
		if(isPremium) return;
		
		if(PlayerPrefs.HasKey("no_ads")){
			if(PlayerPrefs.GetString("no_ads") == "true"){
				return;
			}
		}
		
		if(!isPremium) {
			// The placement comes only from isTop, either TOP_CENTER or BOTTOM_CENTER.
			AdMobAndroid.createBanner(smartSizeBunnerAdIdAndroid, AdMobAndroidAd.SMART_BANNER, isTop ? AdMobAdPlacement.TOP_CENTER : AdMobAdPlacement.BOTTOM_CENTER);
		}
	}
	
	public void Hide() {
		AdMobAndroid.hideBanner(true);
	}
	
}
