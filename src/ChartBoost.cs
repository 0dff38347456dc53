/*
 * Initializes the ChartBoost Android plugin at Start with the app id and signature held in two
 * private fields, logging a message before the init call.
 */
using UnityEngine;

[System.Serializable]
public class ChartBoost : MonoBehaviour {

	private string android_chartboost_app_id;
	private string android_chartboost_app_signature;
	
	public virtual void  Start ()
	{
		android_chartboost_app_id = "YOUR_CHARTBOOST_APP_ID";
		android_chartboost_app_signature = "YOUR_CHARTBOOST_APP_SIGNATURE";
		
		Debug.Log ("ChartBoost initialized");
		ChartBoostAndroid.init (android_chartboost_app_id, android_chartboost_app_signature);
	}
		
		
}
