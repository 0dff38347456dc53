using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player's phone: the game started through the host with its own saved-game file.
public class Play : IDisposable
{
	public readonly string prefs_path = Path.Combine(Path.GetTempPath(), "cookie-test-" + Guid.NewGuid().ToString("N") + ".txt");
	public Host host;
	public string text;

	// Writes a saved game (key, value pairs; ints, floats or strings) before the first start.
	public Play(params object[] saved)
	{
		var lines = new System.Collections.Generic.List<string>();
		for (int i = 0; i + 1 < saved.Length; i += 2) {
			object v = saved[i + 1];
			string type = v is int ? "i" : v is float ? "f" : "s";
			lines.Add(saved[i] + "\t" + type + "\t" + Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
		}
		if (lines.Count > 0) File.WriteAllLines(prefs_path, lines);
	}

	public string Start(bool online = true)
	{
		host = new Host(prefs_path, online);
		return text = host.startup_text;
	}

	// Each command's answer, joined.
	public string Do(params string[] commands)
	{
		text = "";
		foreach (string command in commands) text += host.Command(command);
		return text;
	}

	// Quits (the game saves) and starts again from the same file.
	public string Restart()
	{
		if (!Engine.quit_requested) Do("quit");
		return Start();
	}

	// A press on the named button lifted over empty space (the screen's corner), then a touch from there lifted on the
	// button, a frame each; then `show`.
	public string Press_Off_Then_Lift_On(string name)
	{
		GameObject button = Engine.Objects().Find(o => o.name == name && o.active && o.collider);
		Vector2 on = Camera.main.WorldToScreenPoint(button.transform.position), off = new Vector2(0, 0);
		foreach (Touch touch in new[] { new Touch(on, TouchPhase.Began), new Touch(off, TouchPhase.Ended),
			new Touch(off, TouchPhase.Began), new Touch(on, TouchPhase.Ended) }) {
			Engine.touches.Add(touch);
			Engine.Frame();
		}
		return Do("show");
	}

	public static int Int(string key) { return PlayerPrefs.GetInt(key, -999); }

	public void Dispose()
	{
		File.Delete(prefs_path);
	}
}
