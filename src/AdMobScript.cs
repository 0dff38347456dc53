/*
 * Shows an AdMob smart banner on Android and records through State.adsFailedToLoad whether an ad
 * arrived. After each load result, and again on resume, it asks the menus script to refresh how
 * ads are handled.
 */
using UnityEngine;

[System.Serializable]
public class AdMobScript : MonoBehaviour {

	[System.NonSerialized]
	public static string AdMob_ID = "YOUR_ADMOB_PUBLISHER_ID";
	
	public virtual void  Start ()
	{
		AdMobAndroidManager.receivedAdEvent += new System.Action(this.adsLoaded);
		AdMobAndroidManager.failedToReceiveAdEvent += delegate {
			this.adsFailed();
		};
		
		AdMobAndroid.init (AdMob_ID);
		AdMobAndroid.createBanner (AdMobAndroidAd.SmartBannerAd, 0.0f, 1.0f);
	}
	
	
	public virtual void  adsLoaded ()
	{
		State.adsFailedToLoad = false;
		State.menus_script.enable_ads();
	}
	
	public virtual void  adsFailed ()
	{
		State.adsFailedToLoad = true;
		State.menus_script.enable_ads();
	}	
	
	public virtual void  OnApplicationPause (bool paused)
	{
		// Pausing marks ads as failed. Resuming re-enables them and refreshes the banner, unless
		// the quit popup is showing or no menus script is registered.
		if (paused) State.adsFailedToLoad = true;
		if (!paused && !State.m_quitting_popup && State.menus_script) {
			State.menus_script.enable_ads();
			AdMobAndroid.refreshAd();	
		}
	}
		
}
