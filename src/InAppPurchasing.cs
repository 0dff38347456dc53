/*
 * Runs in-app purchases through the IABAndroid billing plugin and gives the player the bought
 * cookies or sugar. A Browse method checks internet, the button gate and billing support, then
 * Make_Purchase starts the "Connecting" animation and asks the plugin for the product. Plugin
 * events call back into Purchase_Complete or Purchase_Failed, and both set
 * m_allow_purchase_button_press back to true, which ends the animation and allows a new purchase.
 * Purchase_Complete maps the product ID to an amount, and Apply_Purchase credits it, shows a timed
 * message and logs purchase counts kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class InAppPurchasing : MonoBehaviour
{
	public GameObject OBJ_T_COMMUNICATING;
	public TextMesh TEXT_COMMUNICATING;
	public GameObject OBJ_T_BOUGHT_COINS_MESSAGE;
	public TextMesh TEXT_BOUGHT_COINS_MESSAGE;
	private GameObject main_camera;
	/// <summary>
	/// Gate shared by the coroutines: it goes false while a purchase is in flight and back to true
	/// when the plugin reports success, cancel or failure.
	/// </summary>
	private bool m_allow_purchase_button_press = true;
	private float m_bought_coins_message_start_time;
	/// <summary>
	/// Stays at this value until Apply_Purchase stores the realtime of a credited purchase.
	/// </summary>
	private float m_time_since_last_successful_purchase = -10;
	private bool m_is_billing_supported;
	
	[NonSerialized]
	public static string GET_50_Cookies = "get_50_dozer_cookies";
	[NonSerialized]
	public static string GET_300_Cookies = "get_250_coins_cookies";
	[NonSerialized]
	public static string GET_750_Cookies = "get_750_coins_cookies";
	[NonSerialized]
	public static string GET_2000_Cookies = "get_2000_coins_cookies";
	[NonSerialized]
	public static string GET_50_Sugars = "get_50_coins_sugars";
	[NonSerialized]
	public static string GET_300_Sugars = "get_300_coins_sugars";
	public void Awake()
	{
		// Registers this instance in State so other scripts can reach it, for example through
		// State.IAP_script.
		State.IAP_script = this;
	}
	
	public virtual bool Can_Press_Purchase_Button()
	{
		return m_allow_purchase_button_press;
	}
	
	public virtual void Start()
	{
		IABAndroid.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		// The plugin reports billing support, success, cancel and failure through these events,
		// and cancel and failure share one handler.
		IABAndroidManager.billingSupportedEvent += init_billing;
		IABAndroidManager.purchaseSucceededEvent += Purchase_Complete;
		IABAndroidManager.purchaseCancelledEvent += (error, developerPayload) => StartCoroutine(Purchase_Failed(error, developerPayload));
		IABAndroidManager.purchaseFailedEvent += (error, developerPayload) => StartCoroutine(Purchase_Failed(error, developerPayload));
	}
	
	public virtual void SetIDs()
	{
		GET_50_Cookies = "get_50_dozer_cookies";
		GET_300_Cookies = "get_250_coins_cookies";
		GET_750_Cookies = "get_750_coins_cookies";
		GET_2000_Cookies = "get_2000_coins_cookies";
		GET_50_Sugars = "get_50_coins_sugars";
		GET_300_Sugars = "get_300_coins_sugars";
	}
	
	public virtual void init_billing(bool is_supported)
	{
		m_is_billing_supported = is_supported;
	}
	
	/// <summary>
	/// Besides returning the flag, it shows the player a message when billing is unsupported, so
	/// callers need not report it themselves.
	/// </summary>
	public virtual bool isBillingSupported()
	{
		if ( ! m_is_billing_supported)
		{
			StartCoroutine(Bought_Coins_Message("Billing is not supported\non this device"));
		}
		return m_is_billing_supported;
	}
	
	public virtual void Connection_Message()
	{
		// Replaces the serialized references with scene objects found by name, so it must run
		// before the coroutines that use them. A missing object makes the GetComponent calls
		// throw.
		OBJ_T_COMMUNICATING = GameObject.Find("Text_Communicating");
		TEXT_COMMUNICATING = (TextMesh)OBJ_T_COMMUNICATING.GetComponent(typeof(TextMesh));
		OBJ_T_BOUGHT_COINS_MESSAGE = GameObject.Find("Text_Bought_Cookies");
		TEXT_BOUGHT_COINS_MESSAGE = (TextMesh)OBJ_T_BOUGHT_COINS_MESSAGE.GetComponent(typeof(TextMesh));
		main_camera = GameObject.Find("Main Camera");
		TEXT_COMMUNICATING.gameObject.renderer.material.color = Color.black;
		TEXT_BOUGHT_COINS_MESSAGE.gameObject.renderer.material.color = Color.black;
		OBJ_T_COMMUNICATING.active = false;
		OBJ_T_BOUGHT_COINS_MESSAGE.active = false;
	}
	
	public virtual IEnumerator Communicating_Billing_System()
	{
		m_allow_purchase_button_press = false;
		OBJ_T_COMMUNICATING.active = true;
		TEXT_COMMUNICATING.text = "Connecting";
		yield return new WaitForSeconds(0.2f);
		int yield_count = 0;
		// Polls the gate every 0.2 s. With a counter limit of 5, the sixth dot is wiped back to
		// "Connecting" before the wait, so at most five dots are ever shown.
		while (!m_allow_purchase_button_press)
		{
			yield_count ++;
			TEXT_COMMUNICATING.text += ".";
			if (yield_count > 5)
			{
				yield_count = 0;
				TEXT_COMMUNICATING.text = "Connecting";
			}
			yield return new WaitForSeconds(0.2f);
		}
		OBJ_T_COMMUNICATING.active = false;
	}
	
	/// <summary>
	/// A product ID that matches no branch credits nothing, yet still notifies the promo script and
	/// reopens the purchase button.
	/// </summary>
	public virtual void Purchase_Complete(string purchase, string developerPayload)
	{
		if (purchase == GET_50_Cookies)
		{
			Apply_Purchase("+50 Cookies!", 50, "Cookies", true);
		}
		else
		{
			if (purchase == GET_300_Cookies)
			{
				Apply_Purchase("+300 Cookies!", 300, "Cookies", true);
			}
			else
			{
				if (purchase == GET_750_Cookies)
				{
					Apply_Purchase("+750 Cookies!", 750, "Cookies", true);
				}
				else
				{
					if (purchase == GET_2000_Cookies)
					{
						Apply_Purchase("+2000 Cookies!", 2000, "Cookies", true);
					}
					else
					{
						if (purchase == GET_50_Sugars)
						{
							Apply_Purchase("+50 Sugar!", 50, "Sugar", true);
						}
						else
						{
							if (purchase == GET_300_Sugars)
							{
								Apply_Purchase("+300 Sugar!", 300, "Sugar", true);
							}
						}
					}
				}
			}
		}
		State.promo_script.Made_Purchase();
		m_allow_purchase_button_press = true;
	}
	
	public virtual void Make_Purchase(string ID)
	{
		StartCoroutine(Communicating_Billing_System());
		IABAndroid.purchaseProduct(ID);
	}
	
	public virtual void Apply_Purchase(string message_to_player, int amount, string purchase_type, bool log_event)
	{
		if (log_event)
		{
			// The event key joins amount and type, so 50 cookies logs as "50Cookies".
			GatherEventParametersIABPurchase(amount + purchase_type);
		}
		StartCoroutine(Bought_Coins_Message(message_to_player));
		m_time_since_last_successful_purchase = Time.realtimeSinceStartup;
		// A purchase_type other than "Cookies" or "Sugar" credits nothing, though the message and
		// sound still play.
		if (purchase_type == "Cookies")
		{
			State.pan_player_script.StartCoroutine(State.pan_player_script.Add_Coin_To_Player(amount, true));
		}
		else
		{
			if (purchase_type == "Sugar")
			{
				State.sugar_script.Add_Sugar(amount);
			}
		}
		State.sound_script.play_menu_sfx("sell");
	}
	
	public virtual IEnumerator Bought_Coins_Message(string message)
	{
		// Resetting the start time lets a second call while the message is visible extend the
		// coroutine already running. For a call at t=0 and another at t=3, the loop checks once a
		// second and hides the text once 5 s have passed since t=3.
		m_bought_coins_message_start_time = Time.realtimeSinceStartup;
		if (OBJ_T_BOUGHT_COINS_MESSAGE.active)
		{
			TEXT_BOUGHT_COINS_MESSAGE.text = message;
			yield break;
		}
		OBJ_T_BOUGHT_COINS_MESSAGE.active = true;
		TEXT_BOUGHT_COINS_MESSAGE.text = message;
		while (Time.realtimeSinceStartup - m_bought_coins_message_start_time < 5)
		{
			yield return new WaitForSeconds(1);
		}
		TEXT_BOUGHT_COINS_MESSAGE.text = string.Empty;
		OBJ_T_BOUGHT_COINS_MESSAGE.active = false;
	}
	
	public virtual IEnumerator Purchase_Failed(string error, string developerPayload)
	{
		// The failure text goes up only after 0.5 s, and the button is reopened at that point
		// rather than when the text disappears 2 s later.
		yield return new WaitForSeconds(0.5f);
		OBJ_T_COMMUNICATING.active = true;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			TEXT_COMMUNICATING.text = "   Purchase Cancelled";
		}
		else
		{
			TEXT_COMMUNICATING.text = "Internet Connection Required.";
		}
		m_allow_purchase_button_press = true;
		yield return new WaitForSeconds(1);
		OBJ_T_COMMUNICATING.active = true;
		yield return new WaitForSeconds(1);
		OBJ_T_COMMUNICATING.active = false;
	}
	
	public virtual void OnApplicationQuit()
	{
		IABAndroid.stopBillingService();
	}
	
	public virtual void GatherEventParametersIABPurchase(string transactionType)
	{
		Hashtable parameters = new Hashtable();
		parameters["Cookies"] = State.player_coins.ToString();
		parameters["Sugar"] = Sugar.player_sugar.ToString();
		parameters["Level"] = Progression.current_level.ToString();
		// A missing key reads as 0 for counts and -1 for the "previous" values. On the first
		// "50Cookies" purchase this gives TimesPurchasingThis=1 and xTimesPurchasingThis=-1. On
		// the second it gives 2 and 1, because each "previous" key is saved with the count just
		// reached.
		int timesPurchasingThis = PlayerPrefs.GetInt("times_purchased_" + transactionType, 0) + 1;
		int xTimesPurchasingThis = PlayerPrefs.GetInt("previous_times_purchased_" + transactionType, -1);
		int timesPurchasingCookies = PlayerPrefs.GetInt("times_purchased_cookies", 0);
		int xTimesPurchasingCookies = PlayerPrefs.GetInt("previous_times_purchased_cookies", -1);
		int timesPurchasingSugar = PlayerPrefs.GetInt("times_purchased_sugar", 0);
		int xTimesPurchasingSugar = PlayerPrefs.GetInt("previous_times_purchased_sugar", -1);
		// Routes the total by a case-sensitive substring match, so any type without "Sugar" counts
		// as a cookie purchase.
		if (transactionType.Contains("Sugar"))
		{
			timesPurchasingSugar ++;
		}
		else
		{
			timesPurchasingCookies ++;
		}
		parameters["TimesPurchasingThis"] = timesPurchasingThis.ToString();
		parameters["xTimesPurchasingThis"] = xTimesPurchasingThis.ToString();
		// Every "previous" key is written after its old value was read into the parameters, so the
		// metrics show the counts from before this purchase.
		PlayerPrefs.SetInt("previous_times_purchased_" + transactionType, timesPurchasingThis);
		parameters["TimesPurchasingCookies"] = timesPurchasingCookies.ToString();
		parameters["xTimesPurchasingCookies"] = xTimesPurchasingCookies.ToString();
		PlayerPrefs.SetInt("previous_times_purchased_cookies", timesPurchasingCookies);
		parameters["TimesPurchasingSugar"] = timesPurchasingSugar.ToString();
		parameters["xTimesPurchasingSugar"] = xTimesPurchasingSugar.ToString();
		PlayerPrefs.SetInt("previous_times_purchased_sugar", timesPurchasingSugar);
		PlayerPrefs.SetInt("times_purchased_" + transactionType, timesPurchasingThis);
		PlayerPrefs.SetInt("times_purchased_cookies", timesPurchasingCookies);
		PlayerPrefs.SetInt("times_purchased_sugar", timesPurchasingSugar);
		MetricsManager.instance.purchase_successful(transactionType, parameters);
	}
	
	public virtual void Browse_50_Cookies()
	{
		StartCoroutine(Browse(GET_50_Cookies));
	}
	
	public virtual void Browse_300_Cookies()
	{
		StartCoroutine(Browse(GET_300_Cookies));
	}
	
	public virtual void Browse_750_Cookies()
	{
		StartCoroutine(Browse(GET_750_Cookies));
	}
	
	public virtual void Browse_2000_Cookies()
	{
		StartCoroutine(Browse(GET_2000_Cookies));
	}
	
	public virtual void Browse_50_Sugar()
	{
		StartCoroutine(Browse(GET_50_Sugars));
	}
	
	public virtual void Browse_300_Sugar()
	{
		StartCoroutine(Browse(GET_300_Sugars));
	}
	
	private IEnumerator Browse(string purchase_id)
	{
		// Both checks come before the short wait. isBillingSupported runs after it and itself
		// shows a message when billing is unsupported.
		if (State.plugins_script.Check_For_Internet(true) && Can_Press_Purchase_Button())
		{
			yield return new WaitForSeconds(0.1f);
			if (isBillingSupported())
			{
				// Called just before the purchase request, which starts the Connecting animation
				// and hands the product ID to the plugin.
				State.promo_script.Expect_Pause(true);
				Make_Purchase(purchase_id);
			}
		}
	}
}
