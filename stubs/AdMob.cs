// Stand-in for the AdMob Android plugin (the SDK cannot be had here): a phone with no ad server, so every banner request fails.
using System;
using UnityEngine;

public enum AdMobAndroidAd { SmartBannerAd }

public static class AdMobAndroid
{
	public static void init(string publisher_id)
	{
		Engine.Print("admob: init " + publisher_id);
	}

	public static void createBanner(AdMobAndroidAd type, float x, float y)
	{
		Engine.Print("admob: banner " + type + " requested: no ad");
		AdMobAndroidManager.failed("no ad server");
	}

	public static void refreshAd()
	{
		Engine.Print("admob: refresh: no ad");
		AdMobAndroidManager.failed("no ad server");
	}

	public static void hideBanner(bool hide)
	{
		Engine.Print(hide ? "admob: banner hidden" : "admob: banner shown");
	}
}

public class AdMobAndroidManager : MonoBehaviour
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;

	internal static void failed(string error)
	{
		if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error);
	}
}
