// Stand-in for Unity's engine API (UnityEngine), written for this project: Physics, Input, Time, PlayerPrefs, Debug,
// Application, Screen, Handheld, iPhoneKeyboard, SystemInfo. Input and time come from Engine, never the real clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		// Geometric cast against the boxes of enabled colliders on active scene objects; nearest hit wins.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (var c in Engine.Colliders())
			{
				float t = Engine.Cast(ray, c);
				if (t < 0 || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
			}
			return found;
		}
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		public static Vector3 mousePosition { get { return Engine.mouse_position; } }
		/// <summary>
		/// Only button 0 is ever down in this stub, whereas Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouse_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouse_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouse_up; }
		public static bool GetKeyUp(KeyCode key) { return Engine.keys_up.Contains(key); }
	}

	public static class Time
	{
		public static float time { get { return (float)(Engine.in_fixed ? Engine.fixed_time : Engine.time); } }
		public static float deltaTime { get { return Engine.in_fixed ? Engine.fixed_step : Engine.delta; } }
		public static float realtimeSinceStartup { get { return (float)Engine.real_time; } }
		public static float timeScale { get { return Engine.time_scale; } set { Engine.time_scale = value; } }
	}

	// In memory; loaded from Engine.prefs_path, written back at frame end when changed and on Quit.
	// File: one "key<TAB>type<TAB>value" a line, type i, f or s.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static bool dirty;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key) { dirty |= values.Remove(key); }
		public static void DeleteAll() { values.Clear(); dirty = true; }

		static void Set(string key, object value) { values[key] = value; dirty = true; }

		internal static void Load()
		{
			values.Clear();
			dirty = false;
			var path = Engine.prefs_path;
			if (path == null || !File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t', 3);
				if (p.Length < 3) continue;
				if (p[1] == "i") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[1] == "f") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else values[p[0]] = p[2];
			}
		}

		internal static void Flush()
		{
			if (!dirty || Engine.prefs_path == null) return;
			dirty = false;
			File.WriteAllLines(Engine.prefs_path, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv =>
				kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		/// <summary>
		/// Warnings and errors print with the same prefix as Log here, whereas Unity logs them at
		/// their own levels.
		/// </summary>
		public static void LogWarning(object message) { Engine.Print("log: " + message); }
		public static void LogError(object message) { Engine.Print("log: " + message); }
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The scene is replaced at the end of the frame; static fields stay.
		public static void LoadLevel(string name) { Engine.pending_level = name; }

		public static void Quit()
		{
			if (Engine.quit_requested) return;
			Engine.SendAll("OnApplicationQuit", null);
			PlayerPrefs.Flush();
			Engine.quit_requested = true;
		}

		/// <summary>
		/// This stub only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields here, whereas Unity reports the real screen size
		/// through read-only properties.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("vibrate"); }
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeRight = true, autorotateToLandscapeLeft = true;
	}

	public static class SystemInfo
	{
		public static string operatingSystem = Engine.default_os;
	}
}
