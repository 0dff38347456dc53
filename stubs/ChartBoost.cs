// Stand-in for the ChartBoost Android plugin (the SDK cannot be had here): a phone with no ad server, so every interstitial fails to load.
using System;
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void init(string app_id, string app_signature)
	{
		Engine.Print("chartboost: init " + app_id);
	}

	public static void showInterstitial(string location)
	{
		Engine.Print("chartboost: interstitial: failed to load");
		ChartBoostAndroidManager.failed();
	}
}

public class ChartBoostAndroidManager : MonoBehaviour
{
	public static event Action didFailToLoadInterstitialEvent;

	internal static void failed()
	{
		if (didFailToLoadInterstitialEvent != null) didFailToLoadInterstitialEvent();
	}
}
