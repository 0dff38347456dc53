// Stand-in for the phone's local notifications plugin (the SDK cannot be had here): prints and keeps what is scheduled.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotifications
{
	public static List<string> scheduled = new List<string>();
	static int last_id;

	public static int schedule(string message, int seconds_from_now)
	{
		string line = "notification scheduled in " + seconds_from_now + "s: " + message;
		scheduled.Add(line);
		Engine.Print(line);
		return ++last_id;
	}

	public static void cancel_all()
	{
		scheduled.Clear();
		Engine.Print("notifications cancelled");
	}
}
