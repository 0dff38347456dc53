// Stand-in for the Tapjoy Android plugin (the SDK cannot be had here): no offer server; the points total rises only by a test's own call.
using System;
using System.Collections;
using UnityEngine;

public static class TapjoyAndroid
{
	static int balance;

	public static void init(string app_id, string secret_key, bool enable_logging)
	{
		Engine.Print("tapjoy: init " + app_id);
	}

	public static void getTapPoints()
	{
		Engine.Print("tapjoy: points " + balance);
		TapjoyAndroidManager.raise_points(balance);
	}

	public static void showOffers()
	{
		Engine.Print("tapjoy: offers: no server");
	}

	public static void showFeaturedApp()
	{
		Engine.Print("tapjoy: show featured app: none");
	}

	public static void getFeaturedApp()
	{
		Engine.Print("tapjoy: featured app: failed to load");
		TapjoyAndroidManager.raise_featured_app_failed();
	}

	// Tests only: the user earned points on the offer wall.
	public static void test_award_points(int points)
	{
		balance += points;
		Engine.Print("tapjoy: awarded " + points + ", total " + balance);
	}
}

public class TapjoyAndroidManager : MonoBehaviour
{
	public static event Action<Hashtable> featuredAppDidLoadEvent;
	public static event Action featuredAppFailedToLoadEvent;
	public static event Action<int> getUpdatePointsEvent;

	internal static void raise_points(int total)
	{
		if (getUpdatePointsEvent != null) getUpdatePointsEvent(total);
	}

	internal static void raise_featured_app_failed()
	{
		if (featuredAppFailedToLoadEvent != null) featuredAppFailedToLoadEvent();
	}
}
