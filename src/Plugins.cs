/*
 * Creates the third-party plugin managers (Flurry, AdMob, ChartBoost, PlayHaven, Tapjoy) under
 * TRANS_PLUGINS once the network state manager reports a connection, and gates online features on
 * that. Awake registers the script in State and subscribes to the connected event. Init_Plugins
 * creates any manager not already in the scene, then unsubscribes and sets
 * State.plugins_initialized. Check_For_Internet returns false until that flag is set, optionally
 * flashing a no-internet message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Plugins : MonoBehaviour {

[SerializeField]
private Transform TRANS_PLUGINS;
[SerializeField]
private GameObject IAB_PREFAB;
[SerializeField]
private GameObject FLURRY_PREFAB;
[SerializeField]
private GameObject ADMOB_PREFAB;
[SerializeField]
private GameObject CHARTBOOST_PREFAB;
[SerializeField]
private GameObject PLAYHAVEN_PREFAB;
[SerializeField]
private GameObject TAPJOY_PREFAB;
private NetworkStateManager m_internet_check;

[SerializeField]
private GameObject OBJ_T_NO_INTERNET;


public virtual void  Awake ()
{
	State.plugins_script = this;
	m_internet_check = NetworkStateManager.instance;
 	m_internet_check.connected_event += On_Connected;

}

private void  On_Connected (bool connected)
{
	this.Init_Plugins(connected);
}

public virtual void  Start ()
{
	OBJ_T_NO_INTERNET.renderer.material.renderQueue = 13001;
}

public virtual bool /* internet */ Check_For_Internet (object display_text)
{
	if (!State.plugins_initialized) {
		// Until the plugins are set up, every check fails even if the device is online.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(display_text)) StartCoroutine_Auto(Display_Internet_Message());				
		return false;
	}
	if (m_internet_check.is_connected()) return true;
	else {
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(display_text)) StartCoroutine_Auto(Display_Internet_Message());				
		return false;
	}		
}

public virtual IEnumerator Display_Internet_Message ()
{
	// A second call while the message is showing does nothing, so the 1.5 second timer is not
	// restarted.
	if (OBJ_T_NO_INTERNET.active) yield break;
	OBJ_T_NO_INTERNET.active = true;
	yield return new WaitForSeconds (1.5f);
	OBJ_T_NO_INTERNET.active = false;
}

public virtual void  Init_Plugins (object internet)
{
	// A false report leaves the subscription in place, so a later connected event tries again.
	if (!Boo.Lang.Runtime.RuntimeServices.ToBool(internet)) return;
	
	GameObject FlurryManager = GameObject.Find("FlurryAppSpotAndroidManager");
	if (!FlurryManager) {
		FlurryManager = (GameObject)Instantiate (FLURRY_PREFAB);
		// Renamed so that the GameObject.Find above locates this object on a later call.
		FlurryManager.name = "FlurryAppSpotAndroidManager";
		FlurryManager.transform.parent = TRANS_PLUGINS;
	}

	GameObject AdManager = GameObject.Find("AdMobAndroidManager");
	if (!AdManager) {
		AdManager = (GameObject)Instantiate (ADMOB_PREFAB);
		AdManager.transform.parent = TRANS_PLUGINS;
	}

	GameObject ChartBoostManager = GameObject.Find("ChartBoostAndroidManager");
	if (!ChartBoostManager) {
		ChartBoostManager = (GameObject)Instantiate (CHARTBOOST_PREFAB);
		ChartBoostManager.transform.parent = TRANS_PLUGINS;
	}
		
	// PlayHaven is set up only while State.playhaven_supported is true, which this sets for OS
	// version 2.2 and later.
	if (SystemInfoHelper.OSVersionIsGreaterOrEqualToThisVersion("2.2")) {
		State.playhaven_supported = true;
	} else Debug.LogWarning("Playhaven Not Supported For " + SystemInfoHelper.GetOSVersionNumber());
	
	GameObject PlayHavenManagerObject;
	if (State.playhaven_supported) {
		PlayHavenManagerObject = GameObject.Find("PlayHavenManager");
		if (!PlayHavenManagerObject) {
			PlayHavenManagerObject = (GameObject)Instantiate (PLAYHAVEN_PREFAB);
			PlayHavenManagerObject.transform.parent = TRANS_PLUGINS;
		}
		PlayHavenManager.instance.OnDismissContent += delegate {
			this.OnDismissPlayHaven();
		};
	}

	GameObject TapjoyManager = GameObject.Find("Tapjoy");
	if (!TapjoyManager) {
		TapjoyManager = (GameObject)Instantiate (TAPJOY_PREFAB);
		TapjoyManager.transform.parent = TRANS_PLUGINS;
		TapjoyManager.name = "Tapjoy";
	}

	
	// Unsubscribing here means no later connected event runs Init_Plugins again.
	m_internet_check.connected_event -= On_Connected;
	State.plugins_initialized = true;

}

public virtual void  OnDismissPlayHaven ()
{
	// Matters only during the quit flow: when PlayHaven content is closed, the time script decides
	// whether quitting is cancelled or the app exits.
	if (State.m_quitting_popup) {
			if (State.time_script.Should_Cancel_Quitting_After_Exit_Interstial()) State.menus_script.stop_quitting();
			else Application.Quit();
	}
}

public virtual void  More_Games_Button_Pressed ()
{
	if (State.plugins_script.Check_For_Internet(true)) {

		if (State.playhaven_supported) {
			
			// Tells the promo script to expect a pause before the PlayHaven request is made.
			State.promo_script.Expect_Pause(true);
			
			PlayHavenManager.instance.ContentRequest("more_games");
		}
	}
}

}
