// Stand-in for the Flurry analytics agent (the SDK cannot be had here): prints and keeps what it is given.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAgent
{
	public static List<string> events = new List<string>();
	public static bool session_open;

	public static void onStartSession(string api_key)
	{
		session_open = true;
		Engine.Print("analytics: start session");
	}

	public static void onEndSession()
	{
		session_open = false;
		Engine.Print("analytics: end session");
	}

	public static void logEvent(string name, Dictionary<string, string> parameters)
	{
		string line = "analytics: event " + name;
		if (parameters != null) {
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in parameters) pairs.Add(pair.Key + "=" + pair.Value);
			line += " {" + string.Join(", ", pairs) + "}";
		}
		events.Add(line);
		Engine.Print(line);
	}
}

public class FlurryAgentManager : MonoBehaviour
{
}
