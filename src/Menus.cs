/*
 * Runs the game's top-level menu navigation, touch handling, ad rotation, exit flow and offline
 * coin award. Update turns raw touches into Button_Down, Button_Up and Button_Cancel calls, and
 * Button_Up routes each released object to a menu opener, an external action or State.game_script.
 * Each Open_ method slides the camera to a fixed X and records the screen in m_active_menu, which
 * the back button reads to decide where to go. Pausing and resuming drive notifications, metrics
 * and the offline coin award. The exit popup sets State.m_quitting_popup, which blocks most input
 * until stop_quitting clears it or a timeout quits.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menus : MonoBehaviour
{
	
	public GameObject OBJ_AD_SPACE;
	public Material MAT_AD_MATERIAL;
	public Material MAT_AD_BLACK;
	
	/// <summary>
	/// In-house ad images cycled on MAT_AD_MATERIAL; the current index into this array also picks
	/// the entry of AD_URLS opened when the ad space is tapped.
	/// </summary>
	public Texture[] AD_TEXTURES;
	private string[] AD_URLS = new string[] {"https://store.example/apps/details?id=com.example.first"
		, "https://store.example/apps/details?id=com.example.second"
		, "https://store.example/apps/details?id=com.example.third"
		, "https://store.example/apps/details?id=com.example.first"
		, "https://store.example/apps/details?id=com.example.third"
	};
	/// <summary>
	/// Shared by Next_Ad, which advances it, and Button_Up, which uses it to pick the URL for the
	/// picture currently shown.
	/// </summary>
	private int m_ad_url_index;
	
	public GameObject OBJ_B_MENU, OBJ_B_OPEN_INSTANT_EFFECTS, OBJ_B_PRIZES, OBJ_B_TAP_JOY, OBJ_B_IAP_OPEN_SHOP;
	
	[SerializeField]private Transform TRANS_CAMERA;
	/// <summary>
	/// Captured in Awake so Shake_Camera can put the camera back exactly after its jolts.
	/// </summary>
	private Vector3 STARTING_CAMERA_ANGLES;
	/// <summary>
	/// Camera local X for the collections screen; the other screens use literal X values in their
	/// Open_ methods.
	/// </summary>
	private float COLLECTIONS_ACTIVE_LOC_X = 5;
	
	public GameObject OBJ_B_BACK_TO_GAME;
	public TextMesh OBJ_T_FULL_REGEN;
	
	/// <summary>
	/// Set by Button_Cancel and cleared by Button_Down, so a finger that slides off its button and
	/// back on re-presses it only once.
	/// </summary>
	private bool m_original_button_cancelled = false;
	/// <summary>
	/// Object under the finger when the touch began; null if that touch hit nothing.
	/// </summary>
	private GameObject m_down_button;
	
	public TextMesh OBJ_T_NO_DONT_EXIT, OBJ_T_YES_EXIT;
	/// <summary>
	/// Set when the app pauses without an expected pause, so the next resume reports starting coins
	/// once.
	/// </summary>
	private bool m_new_session = false;
	
	private int m_quitting_popup_timer = 0;
	private bool m_quitting_timer_running = false;
	
	public GameObject OBJ_DARKENED_EXIT;
	public GameObject OBJ_B_EXIT_MORE_GAMES;
	public GameObject OBJ_B_NO_DONT_EXIT;
	public GameObject OBJ_B_YES_EXIT;
	
	private GameObject m_ad_object;
	private GameObject inHouseAdBanner;
	
	private string ADS_PROVIDER_FIND_NAME;
	private NotificationsManager m_notifications;
	
	//Menu Values
	private int m_active_menu = -1; //No value
	/// <summary>
	/// Screen ids stored in m_active_menu. Because that field starts at -1, a back press before any
	/// screen opens counts as not on the HUD and returns to it.
	/// </summary>
	private int HUD_ACTIVE_VALUE = 1;
	private int SHOP_ACTIVE_VALUE = 2;
	private int OPTIONS_ACTIVE_VALUE = 3;
	private int SPECIAL_COOKIES_ACTIVE_VALUE = 4;
	private int COLLECTIONS_ACTIVE_VALUE = 5;
	private int INSTANT_EFFECTS_ACTIVE_VALUE = 6;
	private int EXIT_ACTIVE_VALUE = 7;
	private int WELCOME_ACTIVE_VALUE = 8;
	
	public virtual void Awake()
	{
		// Must be read before any Shake_Camera call, since that coroutine restores this value.
		STARTING_CAMERA_ANGLES = TRANS_CAMERA.eulerAngles;
		
		m_notifications = NotificationsManager.instance;
		
		State.Set_All_Bonus_Indexes ();
		// Registers this instance so other scripts, such as OptionsMenu, can call Return_To_HUD
		// and the Open_ methods.
		State.menus_script = this;
		Time.timeScale = State.unpaused_game_speed;
		
		ADS_PROVIDER_FIND_NAME = "AdMobAndroidManager";
	}
	
	public virtual void Start()
	{
		// Integer Random.Range excludes the upper bound, so the start index is always a valid
		// texture index; with 3 textures it is 0, 1 or 2.
		m_ad_url_index = Random.Range (0, AD_TEXTURES.Length);
		MAT_AD_MATERIAL.mainTexture = AD_TEXTURES [m_ad_url_index];
		MAT_AD_MATERIAL.renderQueue = 13000;
		// Runs for the life of this object, swapping pictures every 100 seconds.
		StartCoroutine (Next_Ad());
		
		OBJ_DARKENED_EXIT.renderer.material.renderQueue = 13000;
		OBJ_T_NO_DONT_EXIT.renderer.material.renderQueue = 13000;
		OBJ_T_YES_EXIT.renderer.material.renderQueue = 13000;
		
		// Devices reporting an OS version below 2.2 lose the exit screen's more-games button.
		if(!(SystemInfoHelper.OSVersionIsGreaterOrEqualToThisVersion("2.2")))
		{
			OBJ_B_EXIT_MORE_GAMES.active = false;
		}
	}
	
	
	/// <summary>
	/// Endless loop that waits 100 seconds, steps to the next texture and wraps to 0 past the end,
	/// so with 3 textures the order from 2 is 0, 1, 2, 0. The render queue is set again on every
	/// swap.
	/// </summary>
	public virtual IEnumerator Next_Ad()
	{
		while (true)
		{
			yield return new WaitForSeconds (100);
			
			m_ad_url_index++;
			if (m_ad_url_index >= AD_TEXTURES.Length)
			{
				m_ad_url_index = 0;
			}
			
			MAT_AD_MATERIAL.mainTexture = AD_TEXTURES [m_ad_url_index];
			MAT_AD_MATERIAL.renderQueue = 13000;
		}
	}
	
	/// <summary>
	/// Awards coins earned while the app was in the background and announces them on the welcome
	/// screen. Minutes passed are divided by the current minutes-per-coin bonus and truncated, so
	/// 29 minutes at 10 per coin gives 2 coins.
	/// </summary>
	public virtual void Offline_Multasking_Coin_Regeneration()
	{
		// Nothing is awarded when no time script has registered.
		if (State.time_script == null)
		{
			return;
		}
		
		float time_passed_in_minutes = State.time_script.Get_Minutes_Passed();
		
		int potential_coins_earned = (int) (time_passed_in_minutes / State.bonus_offline_minutes_per_coin [State.coin_regen_bonus_index]);
		
		int max_coin_display_prize_limit = State.Get_Coin_Regen_Limit ();
		// Recorded before any coins are added: true when the player was already at or above the
		// limit.
		bool prize_needs_to_be_awarded = State.player_coins >= max_coin_display_prize_limit ? true : false;
		
		if (potential_coins_earned > 0 && State.player_coins < max_coin_display_prize_limit)
		{
			
			// Example: limit 20, 18 coins, 5 earned; 23 exceeds 20, so 2 coins are added and the
			// announced amount becomes 2 as well.
			if (State.player_coins + potential_coins_earned > max_coin_display_prize_limit)
			{
				potential_coins_earned = max_coin_display_prize_limit - State.player_coins;
				
				State.pan_player_script.StartCoroutine (State.pan_player_script.Add_Coin_To_Player (max_coin_display_prize_limit - State.player_coins, true));
			}
			else
			{
				State.pan_player_script.StartCoroutine (State.pan_player_script.Add_Coin_To_Player (potential_coins_earned, true));
			}
		}
		
		// Also runs when the player was already at the limit, so the welcome screen still gets the
		// untrimmed count with the prize flag set; 25 coins, limit 20 and 3 earned shows 3 with
		// the flag true and adds nothing.
		if (potential_coins_earned > 0)
		{
			State.instant_effects_script.Close_Menu();
			State.welcome_screen_script.Show_Welcome_Screen (potential_coins_earned, prize_needs_to_be_awarded);
		}		
	}
	
	
	/// <summary>
	/// Unity calls this with true on going to the background and false on return.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		// Scheduled while leaving, so the notification reflects the coin count at that moment.
		if (paused && NotificationsManager.is_notifications_enabled)
		{
			Calculate_Max_Regen ();
		}
		// Pauses flagged in State.m_expecting_pause skip session metrics. The previous ending coin
		// count comes from PlayerPrefs, with -1 when none was saved, and is then replaced by the
		// current count.
		if(paused && !State.m_expecting_pause)
		{
			MetricsManager.instance.ending_cookies(State.player_coins, PlayerPrefs.GetInt("previous_ending_coins", -1));
			PlayerPrefs.SetInt("previous_ending_coins", State.player_coins);
			Flurry.s_instance.end_session();
			m_new_session = true;
		}
		if(!paused)
		{
			// While the exit popup is up, the resume neither awards coins nor starts a metrics
			// session.
			if (!State.m_quitting_popup)
			{
				Offline_Multasking_Coin_Regeneration ();
				if(m_new_session)
				{
					MetricsManager.instance.starting_cookies(State.player_coins, PlayerPrefs.GetInt("previous_starting_coins", -1));
					PlayerPrefs.SetInt("previous_starting_coins", State.player_coins);
					m_new_session = false;
				}
			}
			// Resets the exit texts to their unpressed colour, since a touch may have been cut off
			// by the pause.
			OBJ_T_NO_DONT_EXIT.renderer.material.color = Color.black;
			OBJ_T_YES_EXIT.renderer.material.color = Color.black;
		}
		
	}

	
	/// <summary>
	/// Escape and Menu keys take priority over touches in the same frame; only the first touch is
	/// tracked.
	/// </summary>
	public virtual void Update()
	{
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Android_Back_Button ();
		}
		else if (Input.GetKeyUp(KeyCode.Menu))
		{
			Android_Menu_Button ();
		}
		else if (InputTools.Get_Touch_Count() > 0)
		{
			
			Touch touch = new Touch();
			
			
			// In editor test mode Input.GetTouch is not called and a default Touch is passed to
			// InputTools.
			if (!State.testing_in_editor)
			{
				touch = Input.GetTouch(0);
			}
			
			
			if ( InputTools.Phase_is_Began(touch) )
			{
				m_down_button = null;
				if ( InputTools.Raycast_Hit_Something(touch) )
				{
					m_down_button = InputTools.hit_object;
					Button_Down (InputTools.hit_object);
				}
			}
			else if ( InputTools.Phase_is_Ended(touch) )
			{
				
				// A release counts as a press only over the object touched at the start; releasing
				// elsewhere or over nothing cancels that object.
				if ( InputTools.Raycast_Hit_Something(touch) )
				{
					if (InputTools.hit_object == m_down_button)
					{
						Button_Up (InputTools.hit_object);
					}
					else
					{
						Button_Cancel (m_down_button);	
					}
				}
				else
				{
					Button_Cancel (m_down_button);
				}
				
			}
			else
			{
				// While the finger is held, leaving the pressed object cancels it once, and coming
				// back over it presses it again.
				if ( InputTools.Raycast_Hit_Something(touch) )
				{
					if (InputTools.hit_object != m_down_button)
					{
						if (!m_original_button_cancelled)
						{
							Button_Cancel (m_down_button);
						}
					}
					else
					{
						if (m_original_button_cancelled)
						{
							Button_Down (InputTools.hit_object);
						}
					}					
				}
			}
			
		}
	}
	
	
	
	/// <summary>
	/// Clears the cancelled flag and lights up the text of either exit-popup button.
	/// </summary>
	public virtual void Button_Down(GameObject touched_object)
	{
		
		m_original_button_cancelled = false;
		
		if (touched_object == OBJ_B_NO_DONT_EXIT)
		{
			OBJ_T_NO_DONT_EXIT.renderer.material.color = Color.white;
		}
		else if (touched_object == OBJ_B_YES_EXIT)
		{
			OBJ_T_YES_EXIT.renderer.material.color = Color.white;
		}
	}
	
	/// <summary>
	/// Handles the back key in priority order. The shop is closed first in every case, then the
	/// first match among collections, instant effects, special cookies (back to options), exit
	/// (back to HUD unless the quit popup shows) and any other non-HUD screen is left. On the HUD
	/// it fills in the full-regen text and opens the exit screen.
	/// </summary>
	public virtual void Android_Back_Button()
	{
		if (State.shop_menu_script)
		{
			State.shop_menu_script.Close_Menu();
		}
		
		if (State.collections_manager_script && State.collections_manager_script.enabled == true)
		{
			State.collections_manager_script.enabled = false;
			Return_To_HUD ();
		}
		else if (State.instant_effects_script.Is_Enabled())
		{
			State.instant_effects_script.Close_Menu();
		}
		else if (m_active_menu == SPECIAL_COOKIES_ACTIVE_VALUE)
		{
			Open_Options_Menu ();
		}
		else if (m_active_menu == EXIT_ACTIVE_VALUE)
		{
			if (!State.m_quitting_popup)
			{
				Return_To_HUD ();
			}
		}
		else if (m_active_menu != HUD_ACTIVE_VALUE)
		{
			Return_To_HUD ();
		}
		else
		{
			// Passing false asks for the time text, which stays blank when the player is already
			// at the limit.
			Full_Regen_Message(false);
			Open_Exit_Menu ();
		}
		
	}
	
	/// <summary>
	/// Clears the quit flag, which also stops a running Quitting_Timeout at its next one-second
	/// check.
	/// </summary>
	public virtual void stop_quitting()
	{
		State.m_quitting_popup = false;
		Return_To_HUD();
		OBJ_DARKENED_EXIT.active = false;
	}
	
	/// <summary>
	/// Records the quit time, raises the quit flag that blocks button handling, shows the darkened
	/// overlay, requests the game_exit content and starts a countdown that quits after about three
	/// seconds unless stop_quitting clears the flag.
	/// </summary>
	public virtual void user_is_quitting()
	{
		State.time_script.Set_Quit_Time_Before_Exit_Interstitial();
		State.m_quitting_popup = true;
		//flurry effects
		Flurry.s_instance.ignore_pause();
		//end flurry effects
		OBJ_DARKENED_EXIT.active = true;
		
		PlayHavenManager.instance.ContentRequest("game_exit");
		StartCoroutine(Quitting_Timeout());
	}
	
	/// <summary>
	/// Does nothing while the quit popup is up; otherwise closes shop, instant effects and
	/// collections before showing options.
	/// </summary>
	public virtual void Android_Menu_Button()
	{
		if(State.m_quitting_popup)
		{
			return;
		}
		
		if (State.shop_menu_script)
		{
			State.shop_menu_script.Close_Menu();
		}
		if (State.instant_effects_script && State.instant_effects_script.Is_Enabled())
		{
			State.instant_effects_script.Close_Menu();	
		}
		if (State.collections_manager_script)
		{
			State.collections_manager_script.enabled = false;
		}
		
		Open_Options_Menu ();
	}
	
	/// <summary>
	/// Resets the highlight first, then ignores the release while paused or during the quit popup.
	/// Objects that match none of the known buttons are passed to the game script's Button_Down.
	/// </summary>
	public virtual void Button_Up(GameObject touched_object)
	{
		Button_Cancel(touched_object);
		
		if (State.paused)
		{
			return;
		}
		
		if (State.m_quitting_popup)
		{
			return;
		}
		
		if (touched_object == OBJ_B_PRIZES)
		{
			State.collections_manager_script.enabled = true;
			State.collections_manager_script.Set_Collectable_Counts_Display();
			Open_Collections_Menu ();
		}
		else if (touched_object == OBJ_B_BACK_TO_GAME)
		{
			State.collections_manager_script.enabled = false;
			Return_To_HUD ();
		}
		else if (touched_object == OBJ_B_TAP_JOY)
		{
			// Both outward actions, this one and the ad space, first check for internet and call
			// Expect_Pause(true) before leaving the app.
			if (State.plugins_script.Check_For_Internet (true))
			{
				State.promo_script.Expect_Pause (true);
				State.tapjoy_script.Show_Offers ();
			}
		}
		else if (touched_object == OBJ_B_EXIT_MORE_GAMES)
		{
			State.plugins_script.More_Games_Button_Pressed();
		}
		else if (touched_object == OBJ_B_MENU)
		{
			Open_Options_Menu ();
		}
		else if (touched_object == OBJ_B_IAP_OPEN_SHOP)
		{
			Open_Shop_Menu ();
		}
		else if (touched_object == OBJ_AD_SPACE)
		{
			if (State.plugins_script.Check_For_Internet(true))
			{
				State.promo_script.Expect_Pause (true);
				// Opens the URL at the index of the picture currently shown.
				Application.OpenURL (AD_URLS [m_ad_url_index]);
			}
		}
		else if(touched_object == OBJ_B_OPEN_INSTANT_EFFECTS)
		{
			Open_Instant_Effects_Menu ();
		}
		else if (touched_object == OBJ_B_NO_DONT_EXIT)
		{
			Return_To_HUD ();
		}
		else if (touched_object == OBJ_B_YES_EXIT)
		{
			if (!State.m_quitting_popup)
			{
				// Quits at once with no connection, without PlayHaven support or in the first
				// session; otherwise goes through the exit countdown.
				if (!State.plugins_script.Check_For_Internet (false) || !(State.playhaven_supported) || State.promo_script.Is_First_Session ()) 
				{
					Application.Quit ();
				}
				else
				{
					user_is_quitting ();					
				}
			}
		}
		else
		{
			State.game_script.Button_Down (touched_object);
		}
	}
	
	/// <summary>
	/// Marks the press as cancelled and returns either exit-popup text to black; Button_Up also
	/// calls it to clear the highlight.
	/// </summary>
	public virtual void Button_Cancel(GameObject touched_object)
	{
		m_original_button_cancelled = true;
		
		if (touched_object == OBJ_B_NO_DONT_EXIT)
		{
			OBJ_T_NO_DONT_EXIT.renderer.material.color = Color.black;
		}
		else if (touched_object == OBJ_B_YES_EXIT)
		{
			OBJ_T_YES_EXIT.renderer.material.color = Color.black;
		}
	}
	
	/// <summary>
	/// Hides both the provider banner and the in-house banner. The in-house object is looked up by
	/// name only while none is cached, so whichever object this method or enable_ads found first is
	/// reused.
	/// </summary>
	public virtual void disable_ads()
	{
		m_ad_object = GameObject.Find(ADS_PROVIDER_FIND_NAME);
		if(m_ad_object)
		{
			AdMobAndroid.hideBanner(true);
		}
		else if(State.plugins_initialized)
		{
			// Logged only once plugins are initialized, so a missing provider object before then
			// is silent.
			Debug.Log("Menus: Ad Object Not Found");
		}
		if (!inHouseAdBanner)
		{
			inHouseAdBanner = GameObject.Find("AdBanner");
		}
			
		if (inHouseAdBanner)
		{
			inHouseAdBanner.SetActiveRecursively(false);
		}
		else
		{
			Debug.Log("did not find adbanner.");
		}
	}
	
	/// <summary>
	/// When the provider object exists, a failed ad load gives the ad space the rotating in-house
	/// material and passes true to hideBanner; otherwise hideBanner gets false and the space gets
	/// the black material.
	/// </summary>
	public virtual void enable_ads()
	{
		m_ad_object = GameObject.Find(ADS_PROVIDER_FIND_NAME);
		if(m_ad_object)
		{
			if(State.adsFailedToLoad)
			{
				AdMobAndroid.hideBanner(true);
				if(OBJ_AD_SPACE)
				{
					OBJ_AD_SPACE.renderer.material = MAT_AD_MATERIAL;
				}
			}
			else
			{
				AdMobAndroid.hideBanner(false);
				if(OBJ_AD_SPACE)
				{
					OBJ_AD_SPACE.renderer.material = MAT_AD_BLACK;
				}
			}
		}
		else if(State.plugins_initialized)
		{
			Debug.Log("Menus: Ad Object Not Found");
		}
		if (!inHouseAdBanner)
		{
			inHouseAdBanner = GameObject.Find("Ad_Space");
		}
		
		if (inHouseAdBanner)
		{
			inHouseAdBanner.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Counts three one-second waits while the quit flag stays set, then quits. A second call while
	/// one is running stops at once, and the running flag is cleared on every exit path so a later
	/// call can start a new count.
	/// </summary>
	public virtual IEnumerator Quitting_Timeout()
	{
		this.m_quitting_popup_timer = 0;
		if(m_quitting_timer_running)
		{
			yield break;
		}
		
		
		m_quitting_timer_running = true;
		
		int m_quitting_popup_timer = 0;
		
		while(m_quitting_popup_timer < 3)
		{
			yield return new WaitForSeconds(1);
			if(!State.m_quitting_popup)
			{
				m_quitting_timer_running = false;
				yield break;
			}
			m_quitting_popup_timer++;
		}
		
		//also quit
		m_quitting_timer_running = false;
		Application.Quit();
	}
	
	/// <summary>
	/// Schedules the regen notification when notifications are on, then ends the analytics session.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		if(typeof(NotificationsManager) != null)
		{
			if(NotificationsManager.are_notifications_on())
			{
				Calculate_Max_Regen();
			}
		}
		Flurry.s_instance.end_session();
	}
	
	/// <summary>
	/// Schedules a one-day re-engagement notice when the player is at or above the regen limit,
	/// otherwise a notice for when the limit will be reached.
	/// </summary>
	public virtual void Calculate_Max_Regen()
	{
		int coins_remaining_to_max = State.Get_Coin_Regen_Limit() - State.player_coins;
		if(coins_remaining_to_max <= 0)
		{
			m_notifications.schedule_one_day_reengagement_notification();
		}
		else
		{
			int minutes_per_coin = State.bonus_offline_minutes_per_coin[State.coin_regen_bonus_index];
			// The regen table value is minutes per coin, as Offline_Multasking_Coin_Regeneration
			// reads it. Example: 4 coins short at 9 per coin schedules a notification 36 minutes
			// later.
			int minutes_till_full_coins = coins_remaining_to_max * minutes_per_coin;
			m_notifications.schedule_max_regen_notification(minutes_till_full_coins, State.Get_Coin_Regen_Limit());
		}
		
	}
	
	/// <summary>
	/// Builds the 12-hour clock time at which the player reaches the regen limit, or blanks the
	/// text when asked to or when no coins are missing.
	/// </summary>
	public virtual void Full_Regen_Message(bool blank_string)
	{
		int coins_remaining_to_max = State.Get_Coin_Regen_Limit() - State.player_coins;
		
		if (coins_remaining_to_max < 1 || blank_string)
		{
			OBJ_T_FULL_REGEN.text = "";
			return;
		}
		else
		{
			int minutes_per_coin = State.bonus_offline_minutes_per_coin[State.coin_regen_bonus_index];
			int minutes_till_full_coins = minutes_per_coin * coins_remaining_to_max;
			
			// Dividing by 60 splits the total into whole hours and leftover minutes. Example: 130
			// becomes 2 hours and 10 minutes.
			int hours_until_full = minutes_till_full_coins / 60;
			
			minutes_till_full_coins = minutes_till_full_coins - (hours_until_full*60);
			
			int current_hour = State.time_script.Get_Hour_Now();
			int current_minute = State.time_script.Get_Minute_Now();
			
			// Example: 130 minutes from 22:55 gives 10 + 55 = 65, so the minute becomes 5 and the
			// hours become 3; 22 + 3 = 25 wraps to 1, shown as 1:05 AM.
			int minutes_plus_current_min =  minutes_till_full_coins + current_minute;
			
			
			if(minutes_plus_current_min >= 60)
			{
				minutes_plus_current_min = minutes_plus_current_min - 60;
				hours_until_full++;				
			}
			
			int hours_in_24_hrs = hours_until_full + current_hour;
			// Whole days are taken off, so the hour stays within 0 to 23.
			if(hours_in_24_hrs > 23)
			{
				hours_in_24_hrs = hours_in_24_hrs % 24;
			}
			
			string am_pm = "AM";
			// Converts to 12-hour form: 13 becomes 1 PM, 12 becomes 0 and then 12 PM, and 0 stays
			// AM and becomes 12.
			if(hours_in_24_hrs > 11)
			{
				hours_in_24_hrs = hours_in_24_hrs - 12;
				am_pm = "PM";
			}
			
			if(hours_in_24_hrs == 0)
			{
				hours_in_24_hrs = 12;
			}
			
			string min = null;
			// Pads single-digit minutes, so 5 shows as 05.
			if(minutes_plus_current_min < 10)
			{
				min = "0" + minutes_plus_current_min;
			}
			else
			{
				min = "" + minutes_plus_current_min;
			}
			
			OBJ_T_FULL_REGEN.text = "You will have\n" + State.Get_Coin_Regen_Limit() + " Cookies\nat " + hours_in_24_hrs + ":" + min + " " + am_pm;
		}
		
		
		
	}
	
	/// <summary>
	/// Four quick rotations with 0.01-second waits; their offsets don't cancel out, so the last
	/// step restores the angles saved in Awake instead of rotating back.
	/// </summary>
	public virtual IEnumerator Shake_Camera()
	{
		
		TRANS_CAMERA.Rotate(1, 1, 0);
		
		yield return new WaitForSeconds (0.01f);
		
		TRANS_CAMERA.Rotate(-2, 0, 0);
		
		yield return new WaitForSeconds (0.01f);
		
		TRANS_CAMERA.Rotate(2, -2, 0);
		
		yield return new WaitForSeconds (0.01f);
		
		TRANS_CAMERA.Rotate(-2, 0, 0);
		
		yield return new WaitForSeconds (0.01f);
		
		TRANS_CAMERA.eulerAngles = STARTING_CAMERA_ANGLES;
		
	}
	
	/// <summary>
	/// Screens are laid out side by side: each opener slides the camera to a fixed local X, keeping
	/// Y and Z, and records the screen id. The HUD sits at X 0.
	/// </summary>
	public virtual void Return_To_HUD()
	{	
		TRANS_CAMERA.localPosition = new Vector3 (0, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
		m_active_menu = HUD_ACTIVE_VALUE;
	}
	
	public virtual void Open_Shop_Menu()
	{
		
		State.shop_menu_script.Open_Menu();
		
		TRANS_CAMERA.localPosition = new Vector3 (-10, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
		
		m_active_menu = SHOP_ACTIVE_VALUE;
	}
	
	public virtual void Open_Options_Menu()
	{
		
		State.options_menu_script.Open_Menu();
		
		TRANS_CAMERA.localPosition = new Vector3 (-12.5f, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
	
		m_active_menu = OPTIONS_ACTIVE_VALUE;
	}
	
	public virtual void Open_Special_Cookies_Menu()
	{
		State.special_cookies_menu_script.Open_Menu();
		
		TRANS_CAMERA.localPosition = new Vector3 (-15, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
	
		m_active_menu = SPECIAL_COOKIES_ACTIVE_VALUE;
	}
	
	
	public virtual void Open_Collections_Menu()
	{
		
		TRANS_CAMERA.localPosition = new Vector3 (COLLECTIONS_ACTIVE_LOC_X, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
		
		if (State.instant_effects_script.Is_Enabled())
		{
			State.instant_effects_script.Close_Menu();
		}
		
		m_active_menu = COLLECTIONS_ACTIVE_VALUE;
	}
	
	/// <summary>
	/// Unlike the other openers, this one leaves the camera where it is.
	/// </summary>
	public virtual void Open_Instant_Effects_Menu()
	{
		
		State.instant_effects_script.Open_Menu();
	
		m_active_menu = INSTANT_EFFECTS_ACTIVE_VALUE;
	}
	
	/// <summary>
	/// Unlike the shop and options openers, no menu script is opened here.
	/// </summary>
	public virtual void Open_Welcome_Menu()
	{
		
		TRANS_CAMERA.localPosition = new Vector3 (-5, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
		
		
		
		m_active_menu = WELCOME_ACTIVE_VALUE;
	}
	
	public virtual void Open_Exit_Menu()
	{
		
		TRANS_CAMERA.localPosition = new Vector3 (-7.5f, TRANS_CAMERA.localPosition.y, TRANS_CAMERA.localPosition.z);
		
		m_active_menu = EXIT_ACTIVE_VALUE;
	}
	public virtual void Main() {}
}
