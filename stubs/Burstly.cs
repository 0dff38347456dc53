// Stand-in for the Burstly Android plugin (the SDK cannot be had here): no ad server, so views fail to load; the points balance rises only by a test's own call.
using System;
using UnityEngine;

public static class BurstlyAndroid
{
	static int balance;

	public static void init(string publisher_id)
	{
		Engine.Print("burstly: init " + publisher_id);
		BurstlyAndroidManager.raise_init_finished();
	}

	public static void addView(string zone_id, string view_name, bool precache)
	{
		Engine.Print("burstly: view " + view_name + " in zone " + zone_id);
	}

	public static void precacheViews()
	{
		Engine.Print("burstly: precache: failed to load");
		BurstlyAndroidManager.raise_loading_failed();
	}

	public static void updateBalance()
	{
		Engine.Print("burstly: balance " + balance);
		BurstlyAndroidManager.raise_balance(balance);
	}

	public static void shutDown()
	{
		Engine.Print("burstly: shut down");
	}

	public static void spendPoints(int points)
	{
		balance -= points;
		Engine.Print("burstly: spent " + points + ", balance " + balance);
	}

	// Tests only: the user earned points on an offer.
	public static void test_award_points(int points)
	{
		balance += points;
		Engine.Print("burstly: awarded " + points + ", balance " + balance);
	}
}

public class BurstlyAndroidManager : MonoBehaviour
{
	public static event Action loadingFailed;
	public static event Action updatingBalanceFailed;
	public static event Action initFinished;
	public static event Action<int> balanceReceived;

	internal static void raise_init_finished()
	{
		if (initFinished != null) initFinished();
	}

	internal static void raise_loading_failed()
	{
		if (loadingFailed != null) loadingFailed();
	}

	internal static void raise_balance(int points)
	{
		if (balanceReceived != null) balanceReceived(points);
	}
}
