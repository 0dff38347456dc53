using UnityEngine;

public enum Platform { AndroidStore, iPhoneStore, iPadStore }

/// <summary>
/// The store this build is for: the free Android build, with ads.
/// </summary>
public static class Platforms {
	public static Platform platform = Platform.AndroidStore;
	public static bool isPro = false;
}
