// Stand-in for the in-app billing Android plugin (the SDK cannot be had here): billing is there but never charges, so purchases are cancelled; a test's own call may complete one.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	public static void init(string public_key)
	{
		Engine.Print("billing: init");
		// The service answers later, as the plugin's message reaches the game on a later frame.
		IABAndroidManager.post(() => IABAndroidManager.raise_billing_supported(true));
	}

	public static void purchaseProduct(string product_id)
	{
		Engine.Print("billing: purchase " + product_id + ": cancelled");
		IABAndroidManager.post(() => IABAndroidManager.raise_purchase_cancelled(product_id, "cancelled"));
	}

	public static void stopBillingService()
	{
		Engine.Print("billing: stopped");
	}

	// Tests only: the store reports that the product was paid for.
	public static void test_complete_purchase(string product_id)
	{
		Engine.Print("billing: purchase " + product_id + ": succeeded");
		IABAndroidManager.raise_purchase_succeeded(product_id, "");
	}
}

// Made by the plugin on first use; delivers the service's answers on its next Update.
public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseFailedEvent;

	static IABAndroidManager current;
	readonly List<Action> pending = new List<Action>();

	internal static void post(Action answer)
	{
		if (!current) current = new GameObject("IABAndroidManager").AddComponent<IABAndroidManager>();
		current.pending.Add(answer);
	}

	void Update()
	{
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action answer in answers) answer();
	}

	internal static void raise_billing_supported(bool supported)
	{
		if (billingSupportedEvent != null) billingSupportedEvent(supported);
	}

	internal static void raise_purchase_succeeded(string product_id, string payload)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(product_id, payload);
	}

	internal static void raise_purchase_cancelled(string product_id, string payload)
	{
		if (purchaseCancelledEvent != null) purchaseCancelledEvent(product_id, payload);
	}
}
