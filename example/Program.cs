// The host: plays Unity's part for the game. Loads the scenes, runs the frames and turns typed commands into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stands in for the engine's owner: the constructor runs the game to its main scene, and Command
/// turns each typed line into touches, keys, messages or frames, then reports output, answer and
/// changed texts.
/// </summary>
public class Host
{
	public string startup_text;
	/// <summary>
	/// Take_Output empties it after each read, so each report holds only what was written since the
	/// previous one.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// The first entry of each list is the value when the command began; Track appends only changes
	/// after that.
	/// </summary>
	Dictionary<object, List<string>> history;	// each text's values during a command, null while not shown
	Dictionary<object, string> names;
	/// <summary>
	/// Values as the first Host found them, written back by every later Host in the process.
	/// </summary>
	static Dictionary<FieldInfo, object> first_statics;

	/// <summary>
	/// Statics are restored before the engine is reset, and prefs, output, screen size and network
	/// are all set before LoadScene builds the first scene.
	/// </summary>
	public Host(string prefs_path, bool online = true)
	{
		Reset_Statics();
		Engine.prefs_path = prefs_path;
		Engine.Reset();
		Engine.output = output;
		Screen.width = 240;	// a 240x400 phone: at 100 pixels a unit, each menu's view stays clear of its neighbours'
		Screen.height = 400;
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		Engine.scene_builder = Scenes.Build;
		// Frames then run until the scene is Main or ten seconds of engine time have passed,
		// whichever comes first.
		Engine.LoadScene("Loading");
		while (Engine.scene_name != "Main" && Time.realtimeSinceStartup < 10) Engine.Frame();
		Engine.Run(0.5f);
		startup_text = Take_Output() + Show(false);
	}

	// A new Host is a new launch of the app: the game's statics start over and the plugins forget their listeners.
	static void Reset_Statics()
	{
		bool first = first_statics == null;
		if (first) first_statics = new Dictionary<FieldInfo, object>();
		// Only types outside any namespace are scanned, and open generic types are skipped, as
		// their statics cannot be read without type arguments.
		foreach (Assembly assembly in new[] { typeof(State).Assembly, typeof(AdMobAndroid).Assembly })
			foreach (Type type in assembly.GetTypes()) {
				if (type.ContainsGenericParameters || (type.Namespace ?? "").Length > 0) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (field.IsLiteral || field.IsInitOnly) continue;
					// From the plugin assembly only delegate-typed statics take part, so restoring
					// their first values drops listeners added by a previous launch.
					if (type.Assembly != typeof(State).Assembly && !typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					if (first) first_statics[field] = field.GetValue(null);
					else field.SetValue(null, first_statics[field]);
				}
			}
	}

	public string Command(string line)
	{
		// Null separators split on any whitespace; a blank or all-space line returns an empty
		// report without running a frame.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		if (Engine.quit_requested) return "the game has quit";
		// Seeded with the texts shown right now, the baseline Changes compares against.
		history = new Dictionary<object, List<string>>();
		names = new Dictionary<object, string>();
		foreach (var entry in Snapshot()) {
			history[entry.Key] = new List<string> { entry.Value.text };
			names[entry.Key] = entry.Value.name;
		}
		string screen = Screen_Name(), answer;
		// rest keeps spaces inside names: 'tap  Left Gutter ' gives rest 'Left Gutter'. An
		// exception becomes an 'error:' answer with its type, message and first stack line, so the
		// session carries on.
		try { answer = Do(words, line.Trim().Substring(words[0].Length).Trim()); }
		catch (Exception e) { answer = "error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace.Split('\n')[0].Trim(); }
		Track();
		string text = Take_Output();
		if (answer != null) text += answer + "\n";
		// An explicit quit has already answered 'quit', so this note covers only quits the game
		// made itself.
		if (Engine.quit_requested && words[0] != "quit") text += "the game quit\n";
		return text + Changes(screen);
	}

	/// <summary>
	/// Every frame the host runs passes through here, so Track sees each value a text takes, not
	/// only the last one.
	/// </summary>
	void Frame()
	{
		Engine.Frame();
		Track();
	}

	void Run(float seconds)
	{
		// Ending a thousandth of a second early means a clock just short of the target runs no
		// extra frame; a quit also stops the loop.
		float end = Time.realtimeSinceStartup + seconds - 0.001f;
		while (Time.realtimeSinceStartup < end && !Engine.quit_requested) Frame();
	}

	/// <summary>
	/// Adds a value only when it differs from the last one recorded: seeded with 5, frames reading
	/// 5, 5, 6 leave [5, 6].
	/// </summary>
	void Track()
	{
		var now = Snapshot();
		foreach (var entry in now) {
			// A text first seen mid-command starts with null, as it was not shown when the command
			// began.
			if (!history.TryGetValue(entry.Key, out var values)) history[entry.Key] = values = new List<string> { null };
			names[entry.Key] = entry.Value.name;
			if (values[values.Count - 1] != entry.Value.text) values.Add(entry.Value.text);
		}
		// A vanished text gets one null; further frames without it add nothing until it returns.
		foreach (var entry in history) if (!now.ContainsKey(entry.Key) && entry.Value[entry.Value.Count - 1] != null) entry.Value.Add(null);
	}

	/// <summary>
	/// number stays 0 when the second word is missing or not a number, which drag and wait reject;
	/// the invariant culture means decimals take a dot.
	/// </summary>
	string Do(string[] words, string rest)
	{
		float number = 0;
		if (words.Length > 1) float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (words[0]) {
			case "tap": return Tap(rest);
			case "drag":
				if (words.Length < 2 || number == 0) return "usage: drag PIXELS";
				Drag(number);
				return null;
			case "key":
				if (words.Length < 2 || (words[1] != "back" && words[1] != "menu")) return "usage: key back|menu";
				Engine.keys_up.Add(words[1] == "back" ? KeyCode.Escape : KeyCode.Menu);
				Frame();
				return null;
			case "wait":
				if (words.Length < 2 || number <= 0) return "usage: wait SECONDS";
				Run(number);
				return null;
			case "fall": return Fall(words);
			case "net":
				if (words.Length < 2 || (words[1] != "on" && words[1] != "off")) return "usage: net on|off";
				Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				Run(0.1f);	// the plugins start on the frames after the network comes
				return null;
			case "pause": Engine.Pause(true); return null;
			case "resume": Engine.Pause(false); Frame(); return null;
			case "send": return Send(words);
			case "show": return Show(words.Length > 1 && words[1] == "all");
			case "quit":
				Application.Quit();
				return "quit";
			default: return "unknown command: " + words[0] + " (tap NAME, drag PIXELS, key back|menu, wait SECONDS, fall pan|left|right [N], net on|off, pause, resume, send OBJECT METHOD [ARG], show [all], quit)";
		}
	}

	/// <summary>
	/// The first candidate whose center is on screen and is the first thing a camera ray hits there
	/// gets tapped; otherwise the reason found for the first candidate is returned.
	/// </summary>
	string Tap(string name)
	{
		List<GameObject> named = Engine.Objects().FindAll(o => o.name == name && Shown(o) && o.collider);
		if (named.Count == 0) return "nothing named " + name + " is shown with a collider";
		string refusal = null;
		foreach (GameObject target in named) {
			Vector3 point = Camera.main.WorldToScreenPoint(Center(target));
			GameObject hit = Hit(point);
			if (!On_Screen(point)) refusal = refusal ?? name + " is not on screen";
			else if (hit != target) refusal = refusal ?? name + " is covered by " + (hit ? hit.name : "nothing");
			else {
				// Began and Ended touches go on separate frames, then a tenth of a second lets the
				// game react.
				Engine.touches.Add(new Touch(point, TouchPhase.Began));
				Frame();
				Engine.touches.Add(new Touch(point, TouchPhase.Ended));
				Frame();
				Run(0.1f);
				return null;
			}
		}
		return refusal;
	}

	/// <summary>
	/// The stroke is centered vertically and moves in steps of about 20 pixels, at least two: 200
	/// pixels on the 400-high screen goes from y 100 to 300 in 10 steps; -200 goes from 300 to 100;
	/// 10 takes 2 steps of 5.
	/// </summary>
	void Drag(float pixels)
	{
		Vector2 point = new Vector2(Screen.width / 2f, (Screen.height - pixels) / 2f);
		int steps = Math.Max(2, (int)Math.Abs(pixels / 20));
		Engine.touches.Add(new Touch(point, TouchPhase.Began));
		Frame();
		for (int i = 0; i < steps; i++) {
			point.y += pixels / steps;
			Engine.touches.Add(new Touch(point, TouchPhase.Moved));
			Frame();
		}
		Engine.touches.Add(new Touch(point, TouchPhase.Ended));
		Frame();
		Run(0.5f);
	}

	// The host stands in for the physics that pushes pieces over an edge: the N pieces nearest the front go into the pan or a gutter.
	string Fall(string[] words)
	{
		string[] places = { "pan", "left", "right" };
		int n = 1;
		// n is 1 when no count is given; a count of zero or less moves nothing and reports no
		// shortfall.
		if (words.Length < 2 || Array.IndexOf(places, words[1]) < 0 || (words.Length > 2 && !int.TryParse(words[2], out n)))
			return "usage: fall pan|left|right [N]";
		string trigger = new[] { "Pan_Player", "Left Gutter", "Right Gutter" }[Array.IndexOf(places, words[1])];
		BoxCollider box = (BoxCollider)GameObject.Find(trigger).collider;
		// The lowest z is nearest the pan, which Scenes places at z -2.7.
		List<GameObject> pieces = Pieces().OrderBy(p => p.transform.position.z).Take(n).ToList();
		// Pieces are spread over 80% of the trigger's width: three pieces in the 2.6-wide pan land
		// at x offsets -0.69, 0 and 0.69 from its center.
		for (int i = 0; i < pieces.Count; i++)
			pieces[i].transform.position = Center(box.gameObject) + new Vector3(box.size.x * ((i + 0.5f) / pieces.Count - 0.5f) * 0.8f, 0, 0);
		Run(0.1f);
		return pieces.Count < n ? "only " + pieces.Count + " pieces on the board" : null;
	}

	/// <summary>
	/// Reads the game's five in-play lists, skipping dead, hidden and repeated objects, so a piece
	/// in two lists counts once.
	/// </summary>
	static List<GameObject> Pieces()
	{
		var lists = new List<UnityScript.Lang.Array> { State.spawner_script.m_gold_coins_in_game, State.spawner_script.m_gold_coins_using_box_in_game,
			State.spawner_script.m_special_coins_in_game, State.collections_manager_script.a_obj_trinkets_in_play_area, State.sugar_script.m_sugar_jars_in_game };
		var pieces = new List<GameObject>();
		foreach (UnityScript.Lang.Array list in lists)
			foreach (object o in list) if (o is GameObject go && go && Shown(go) && !pieces.Contains(go)) pieces.Add(go);
		return pieces;
	}

	string Send(string[] words)
	{
		if (words.Length < 3) return "usage: send OBJECT METHOD [ARG]";
		GameObject go = GameObject.Find(words[1]);
		if (!go) return "no active object named " + words[1];
		// Some MonoBehaviour type from either assembly must declare the method and be attached to
		// the object.
		if (!typeof(State).Assembly.GetTypes().Concat(typeof(AdMobAndroid).Assembly.GetTypes()).Any(t => typeof(MonoBehaviour).IsAssignableFrom(t)
			&& t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == words[2]) && go.GetComponent(t)))
			return words[1] + " has no method " + words[2];
		object arg = null;
		if (words.Length > 3) {
			// The argument becomes an int if it parses as one, else a bool, else the raw string:
			// 'send ResetBoard Show_Reset_Message true' passes true.
			arg = words[3];
			if (int.TryParse(words[3], out int i)) arg = i;
			else if (bool.TryParse(words[3], out bool b)) arg = b;
		}
		go.SendMessage(words[2], arg, SendMessageOptions.DontRequireReceiver);
		Frame();
		return null;
	}

	/// <summary>
	/// Tappable means shown, with a solid collider, not a coin or board piece, with its center on
	/// screen and first hit there; names print once, so several BACK buttons show as one.
	/// </summary>
	string Show(bool all)
	{
		string text = "screen: " + Screen_Name() + "\n";
		foreach (var entry in Snapshot(all).Values) text += "  " + entry.name + ": " + entry.text + "\n";
		List<GameObject> pieces = Pieces();
		var buttons = Engine.Objects().FindAll(o => Shown(o) && o.collider && !o.collider.isTrigger && !o.GetComponent<Coin>()
			&& !pieces.Contains(o) && On_Screen(Camera.main.WorldToScreenPoint(Center(o))) && Hit(Camera.main.WorldToScreenPoint(Center(o))) == o);
		return text + "  tappable: " + string.Join(", ", buttons.Select(o => o.name).Distinct()) + "\n";
	}

	// What the screen shows: the board's pieces and the text of each shown text mesh on screen (or of all of them).
	static Dictionary<object, (string name, string text)> Snapshot(bool all = false)
	{
		var texts = new Dictionary<object, (string, string)>();
		if (Engine.scene_name == "Main") {
			List<GameObject> pieces = Pieces();
			int special = pieces.Count(p => p.GetComponent<Coin>() && p.GetComponent<Coin>().m_coin_type != 0);
			int treats = pieces.Count(p => p.tag == "Trinket"), jars = pieces.Count(p => p.tag == "Sugar_Jar");
			texts["board"] = ("board", (pieces.Count - special - treats - jars) + " cookies, " + special + " special, " + treats + " treats, " + jars + " sugar jars");
		}
		if (!Camera.main) return texts;
		foreach (GameObject go in Engine.Objects()) {
			TextMesh mesh = go.GetComponent<TextMesh>();
			// Keying by object keeps same-named texts apart, and line breaks become ' / ' so each
			// text stays on one report line.
			if (mesh && !string.IsNullOrEmpty(mesh.text) && Shown(go) && (all || On_Screen(Camera.main.WorldToScreenPoint(go.transform.position))))
				texts[go] = (go.name, mesh.text.Replace("\n", " / "));
		}
		return texts;
	}

	// Each text that changed during the command, with the values it went through (a new screen's texts are simply listed).
	string Changes(string screen_before)
	{
		// Two values starting with null is an appearance, '+'; ending with null, a vanishing, '-',
		// dropped when the screen changed. Chains longer than five keep two, '...' and the last:
		// [null, 3, 4, 5, 6, 7] prints '(none) -> 3 -> ... -> 7'.
		string text = "", screen = Screen_Name();
		if (screen != screen_before) text += "screen: " + screen_before + " -> " + screen + "\n";
		foreach (var entry in history) {
			List<string> v = entry.Value;
			if (v.Count == 1 || (screen != screen_before && v.Count == 2 && v[1] == null)) continue;
			if (v.Count == 2 && v[0] == null) text += "  + " + names[entry.Key] + ": " + v[1] + "\n";
			else if (v.Count == 2 && v[1] == null) text += "  - " + names[entry.Key] + ": " + v[0] + "\n";
			else {
				var shown = v.Select(t => t ?? "(none)").ToList();
				if (shown.Count > 5) shown = new List<string> { shown[0], shown[1], "...", shown[shown.Count - 1] };
				text += "  " + names[entry.Key] + ": " + string.Join(" -> ", shown) + "\n";
			}
		}
		return text;
	}

	/// <summary>
	/// In Main the camera's x picks the menu within 0.01; on the HUD a panel within one unit of y 0
	/// counts as open, with the reset board checked first.
	/// </summary>
	static string Screen_Name()
	{
		if (Engine.scene_name != "Main") return Engine.scene_name;
		float x = Camera.main.transform.position.x;
		var names = new Dictionary<float, string> { { 0, "HUD" }, { 5, "Prizes" }, { -5, "Welcome" }, { -7.5f, "Exit" }, { -10, "Shop" },
			{ -12.5f, "Options" }, { -15, "Special Cookies" } };
		string name = names.FirstOrDefault(p => Math.Abs(p.Key - x) < 0.01f).Value ?? "camera x " + x;
		if (name != "HUD") return name;
		if (Math.Abs(State.reset_board_script.transform.position.y) < 1) return "Reset Board";
		if (Math.Abs(State.instant_effects_script.transform.position.y) < 1) return "Instant Effects";
		if (Math.Abs(State.instant_effects_script.TRANS_LOCKED_MESSAGE.position.y) < 1) return "Instant Effects (locked)";
		return name;
	}

	static bool Shown(GameObject go)
	{
		for (Transform t = go.transform; t; t = t.parent) if (!t.gameObject.active) return false;
		return true;
	}

	static bool On_Screen(Vector3 p) { return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height; }

	/// <summary>
	/// Aims at the box collider's center at world scale rather than the pivot; without a box
	/// collider the position is used.
	/// </summary>
	static Vector3 Center(GameObject go)
	{
		BoxCollider box = go.collider as BoxCollider;
		return box ? go.transform.position + Vector3.Scale(box.center, go.transform.lossyScale) : go.transform.position;
	}

	static GameObject Hit(Vector3 point)
	{
		RaycastHit hit;
		return Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit, 100) ? hit.collider.gameObject : null;
	}

	string Take_Output()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "playerprefs.txt";
		// The last --prefs PATH given wins; --offline starts without network.
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--prefs") prefs = args[i + 1];
		Host host = new Host(prefs, Array.IndexOf(args, "--offline") < 0);
		Console.Write(host.startup_text);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().StartsWith("#")) continue;
			// Redirected input is echoed before its report, so a transcript shows which command
			// produced it.
			if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
			Console.Write(host.Command(line));
			if (line.Trim() == "quit" || Engine.quit_requested) break;
		}
	}
}
