/*
 * Runs the Tapjoy integration. Awake picks the platform's manager prefab and app keys, and the
 * Android plugin is initialized shortly after Start and again on each resume. Earned Tapjoy
 * currency is credited to the player as free cookies. Tapjoy reports a running total, so the last
 * total seen is kept in PlayerPrefs and only the increase is credited, with metrics about it sent
 * first. A static flag tracks whether a featured app is loaded, and the request, show and
 * load-event methods share it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TapjoyScript : MonoBehaviour {

	public GameObject android_manager;
	public GameObject ios_manager;
	private string TJ_ID;
	private string TJ_SECRET;
	bool tapjoy_featured_app_coroutine_active = false;
	[System.NonSerialized]
	static bool poll_for_tap_points = false;
	[System.NonSerialized]
	static bool m_tapjoy_featured_app_loaded = false;
	[System.NonSerialized]
	static bool m_tapjoy_initialized = false;

	public virtual void  Awake ()
	{
		State.tapjoy_script = this;
		
		if (Platforms.platform == Platform.AndroidStore) 
		{
			if (android_manager) Instantiate(android_manager);
			else Debug.LogWarning("Tapjoy Manager Not Hooked Up");
			TJ_ID = "YOUR_TAPJOY_ANDROID_APP_ID";
			TJ_SECRET = "YOUR_TAPJOY_ANDROID_SECRET_KEY";
		}
		else if (Platforms.platform == Platform.iPhoneStore) //iPhone
		{
			if (ios_manager) Instantiate(ios_manager);
			else Debug.LogWarning("Tapjoy Manager Not Hooked Up");
			
			if (Platforms.isPro) 
			{
				TJ_ID = "";
				TJ_SECRET = "";
			}
			else 
			{
				TJ_ID = "YOUR_TAPJOY_IPHONE_APP_ID";
				TJ_SECRET = "YOUR_TAPJOY_IPHONE_SECRET_KEY";
			}
		}
		else if (Platforms.platform == Platform.iPadStore) //iPad
		{
			if (ios_manager) Instantiate(ios_manager);
			else Debug.LogWarning("Tapjoy Manager Not Hooked Up");			
			
			if (Platforms.isPro) 
			{
				TJ_ID = "YOUR_TAPJOY_IPAD_PRO_APP_ID";
				TJ_SECRET = "YOUR_TAPJOY_IPAD_PRO_SECRET_KEY";
			} 
			else 
			{
				TJ_ID = "YOUR_TAPJOY_IPAD_APP_ID";
				TJ_SECRET = "YOUR_TAPJOY_IPAD_SECRET_KEY";
			}		
        } 
		else Debug.Log ("Could not find platform.");
	}
	
	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.1f);
        StartCoroutine (InitTJ());
		TapjoyAndroidManager.featuredAppDidLoadEvent += new System.Action<Hashtable>(this.featuredAppDidLoadEvent);
		TapjoyAndroidManager.featuredAppFailedToLoadEvent += new System.Action(this.featuredAppFailedToLoadEvent);
		// Tapjoy's point updates feed straight into Add_Free_Coins_To_Player as a running total.
		TapjoyAndroidManager.getUpdatePointsEvent += new System.Action<int>(this.Add_Free_Coins_To_Player);
	}
	
	public virtual IEnumerator InitTJ ()
	{
		// Without network reachability nothing is initialized, and m_tapjoy_initialized keeps its
		// previous value.
		if (Application.internetReachability == NetworkReachability.NotReachable) yield break;
		
		bool canUseVideo = SystemInfoHelper.OSVersionIsGreaterOrEqualToThisVersion("2.3");
		
		TapjoyAndroid.init(TJ_ID, TJ_SECRET, false);
		
		// Points are requested five seconds after init, and only from then on does
		// request_tapjoy_featured_app ask for featured apps.
		yield return new WaitForSeconds (5);

		TapjoyAndroid.getTapPoints();
		m_tapjoy_initialized = true;
	}
	
	public virtual void  Show_Offers ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// When offline, the offer wall is replaced by the IAP script's purchase-failed
			// coroutine.
			if (State.IAP_script) State.IAP_script.StartCoroutine_Auto(State.IAP_script.Purchase_Failed("",""));
		} 
		else 
		{
			TapjoyAndroid.showOffers();
		}

	}
	
	public virtual void  Add_Free_Coins_To_Player (int total_tj_coins)
	{
		if (total_tj_coins < 1) return;
		int previous_tj_coins = sTools.Get_Pref("tj_coins_rec", 0);
		int coins_to_add = total_tj_coins - previous_tj_coins;
		// The new total is stored before the difference is checked, so repeated or lower reports
		// never credit twice. Example: with 30 stored, a report of 50 adds 20; a report of 25 then
		// stores 25 and adds nothing; a later 40 adds 15.
		PlayerPrefs.SetInt("tj_coins_rec", total_tj_coins);
		if (coins_to_add < 1) return;
		
		
		// Called before Apply_Purchase, so the metrics record the player's cookie count from
		// before the credit.
		GatherEventParametersTapjoy();
		
		State.IAP_script.Apply_Purchase("+ " + coins_to_add + " Free Cookies!", coins_to_add, "Cookies", false);
	}
	
	public virtual void  OnApplicationPause (bool paused)
	{
		if (!paused && !State.m_quitting_popup) StartCoroutine(InitTJ());
	}
	
	public static bool get_tapjoy_featured_app_loaded  ()
	{
		return m_tapjoy_featured_app_loaded; 
	}
	
	public static void  set_tapjoy_featured_app_loaded (bool loaded)
	{
		m_tapjoy_featured_app_loaded = loaded; 
	}
	
	public virtual void  tapjoy_featured_app_loaded (bool loaded)
	{
		set_tapjoy_featured_app_loaded(loaded);
	}	
	
	public virtual void  featuredAppDidLoadEvent (Hashtable ht)
	{
		tapjoy_featured_app_loaded(true);
	}
	
	public virtual void  featuredAppFailedToLoadEvent ()
	{
		tapjoy_featured_app_loaded(false);
	}	
	
	public static void  show_featured_app ()
	{
		TapjoyAndroid.showFeaturedApp();
		// Clearing the flag after showing lets request_tapjoy_featured_app fetch the next one.
		set_tapjoy_featured_app_loaded(false);
	}
	
	public static void  request_tapjoy_featured_app ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) return;
		// Skipped when offline, while a featured app is already loaded, or before init has
		// finished.
		if (m_tapjoy_featured_app_loaded) return;
		if (!m_tapjoy_initialized) return;
		TapjoyAndroid.getFeaturedApp();		
	}
	
	public static IEnumerator request_tapjoy_featured_app (float wait_time)
	{
		// A zero or negative wait_time requests at once.
		if (wait_time > 0) yield return new WaitForSeconds(wait_time);				
		request_tapjoy_featured_app();		
	}
	
	public virtual void  GatherEventParametersTapjoy ()
	{
		Boo.Lang.Hash event_params_tj = new Boo.Lang.Hash();
		
		int tj_coins = PlayerPrefs.GetInt("tj_coins_rec", 0);
		// -1 is returned when this key has never been stored.
		int previous_tj_coins = PlayerPrefs.GetInt("previous_total_tapjoy_cookies_earned", -1);

		//Total coins earned after this purchase
		event_params_tj["TotalCookies"] = tj_coins.ToString();
		event_params_tj["xTotalCookies"] = previous_tj_coins.ToString();
		// Both keys get the same total, so the next call reports this total as the previous one.
		PlayerPrefs.SetInt("total_tapjoy_cookies_earned", tj_coins);
		PlayerPrefs.SetInt("previous_total_tapjoy_cookies_earned", tj_coins);
		
		//Level that player was on when making purchase
		event_params_tj["Level"] = Progression.current_level.ToString();
		// previous_level is only read here, never written.
		event_params_tj["xLevel"] = PlayerPrefs.GetInt("previous_level", -1).ToString();
		
		//How much player coins before purchase
		int previous_player_cookies = PlayerPrefs.GetInt("previous_player_cookies", -1);
		event_params_tj["PlayerCookies"] = State.player_coins.ToString();
		event_params_tj["xPlayerCookies"] = previous_player_cookies.ToString();
		PlayerPrefs.SetInt("previous_player_cookies", State.player_coins);

		MetricsManager.instance.tapjoy_cookies(event_params_tj);

		
	}
		
}
