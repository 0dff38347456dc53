/*
 * Connects to the Burstly Android plugin and turns its reported point balance into free cookies.
 * Awake registers the event handlers and starts init, and the init-finished event then adds one
 * view per zone/view pair. On each resume the views are precached and the balance is requested. A
 * received balance is credited through the IAP script and spent back on the Burstly side.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class BurstlyScript : MonoBehaviour {

	private string publisher_id;
	private string[] zone_ids;
	private string[] view_ids;
	

	// Use this for initialization
	public virtual void  Awake ()
	{
		publisher_id = "YOUR_BURSTLY_PUBLISHER_ID";
		zone_ids = new string[] {"YOUR_BURSTLY_ZONE_ID_1", "YOUR_BURSTLY_ZONE_ID_2"};
		view_ids = new string[] {"Offer Wall", "Interstitial Ad"};
		
		BurstlyAndroidManager.loadingFailed += new System.Action(this.loadFailed);
		BurstlyAndroidManager.updatingBalanceFailed += new System.Action(this.balanceUpdateFailed);
		BurstlyAndroidManager.balanceReceived += delegate(int pointsToSpend) {
			this.newBalanceReceived(pointsToSpend);
		};

		BurstlyAndroidManager.initFinished += new System.Action(this.createViews);
		
		BurstlyAndroid.init (publisher_id);
	}
	
	public virtual void  createViews ()
	{
		// Unsubscribes itself, so the views are added only once even if init finishes again.
		BurstlyAndroidManager.initFinished -= new System.Action(this.createViews);
		// zone_ids[i] is paired with view_ids[i], so both arrays must have the same length; a
		// mismatch adds no views at all.
		if (zone_ids.Length != view_ids.Length) Debug.LogError("Burstly zone_ids do not match up to view_ids");
		else {
			for (int i = 0; i < zone_ids.Length; i ++) BurstlyAndroid.addView (zone_ids[i], view_ids[i], true);
		}
	}
	
	public virtual void  loadFailed ()
	{
		
	}
	
	public virtual void  balanceUpdateFailed ()
	{
	}
	
	public virtual void  balanceUpdateSucceeded ()
	{}
	
	public virtual void  newBalanceReceived (object pointsToSpend)
	{
		int pointsToSpendInt = RuntimeServices.UnboxInt32(pointsToSpend);
		Add_Free_Coins_To_Player(pointsToSpendInt);
	}
	
	public virtual void  OnApplicationPause (bool paused)
	{
		if (!paused && !State.m_quitting_popup) {
			BurstlyAndroid.precacheViews();
			BurstlyAndroid.updateBalance();
		}
	}
	

	
	public virtual void  OnApplicationQuit ()
	{
		BurstlyAndroid.shutDown();
	}
	
	public virtual void  Add_Free_Coins_To_Player (int pointsToSpend)
	{
		// A zero or negative balance credits nothing and spends nothing.
		if (pointsToSpend < 1) return;
		State.IAP_script.Apply_Purchase("+ " + pointsToSpend + " Free Cookies!", pointsToSpend, "Cookies", false);
		// Spends on the Burstly side exactly the amount that was just credited to the player.
		BurstlyAndroid.spendPoints(pointsToSpend);			
	}
			
		
}
