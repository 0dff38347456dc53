// Stand-in for Unity's engine API (UnityEngine), written for this project: Engine is not part of Unity. It is what the
// host drives: scenes, the frame loop on a simulated clock, messages by name, coroutines, Instantiate, triggers, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter output = Console.Out;
		public static Func<string, bool> scene_builder;
		public static string scene_name;
		public static float frame_time = 1f / 30f;
		public static bool quit_requested;
		public static int seed = 1;
		public static List<Touch> touches = new List<Touch>();
		public static List<KeyCode> keys_up = new List<KeyCode>();
		public static bool mouse_down, mouse_held, mouse_up;
		public static Vector3 mouse_position;

		// Setting it loads PlayerPrefs from that file.
		public static string prefs_path { get { return prefs; } set { prefs = value; PlayerPrefs.Load(); } }
		static string prefs;

		internal const string default_os = "Android OS 4.0.4 / API-15 (IMM76D)";
		internal const float fixed_step = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> to_destroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static System.Random random = new System.Random(1);
		internal static bool building, in_fixed;
		internal static double time, real_time, fixed_time;
		internal static float delta, time_scale = 1;
		internal static int frame;
		internal static string pending_level;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Print(string line) { output.WriteLine(line); }

		public static List<GameObject> Objects() { return new List<GameObject>(objects); }

		// Marks go and its hierarchy as an asset outside the scene.
		public static GameObject Prefab(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (var child in go.transform.children) Prefab(child.go);
			return go;
		}

		public static void Reset()
		{
			Clear();
			time = real_time = fixed_time = 0;
			delta = 0;
			frame = 0;
			time_scale = 1;
			ClearInput();
			mouse_position = Vector3.zero;
			PlayerPrefs.Load();
			quit_requested = false;
			pending_level = null;
			scene_name = null;
			random = new System.Random(seed);
			// Reset restores a fixed phone: LAN reachability, the default OS string and a 480 by
			// 800 screen, where Unity reports the device's own values.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SystemInfo.operatingSystem = default_os;
			Screen.width = 480;
			Screen.height = 800;
		}

		// Destroys the scene at once, builds the named one with Awake deferred, then wakes every active object in order.
		public static void LoadScene(string name)
		{
			Clear();
			scene_name = name;
			building = true;
			bool ok;
			try { ok = scene_builder != null && scene_builder(name); }
			finally { building = false; }
			// An unknown scene name throws here, while Unity logs an error for a level that cannot
			// be loaded and the game goes on.
			if (!ok) throw new ArgumentException("unknown scene: " + name);
			foreach (var go in objects.ToArray()) if (go._active && !go.destroyed) go.AwakeAll();
		}

		public static void Frame()
		{
			// The clock is simulated: each frame adds frame_time to real_time and frame_time times
			// time_scale to time, however much wall-clock time passes, whereas Unity measures real
			// elapsed time.
			frame++;
			real_time += frame_time;
			delta = frame_time * time_scale;
			time += delta;
			Starts();
			while (fixed_time + fixed_step <= time + 1e-6)
			{
				fixed_time += fixed_step;
				in_fixed = true;
				try { Each("FixedUpdate"); }
				finally { in_fixed = false; }
				Triggers();
			}
			Starts();
			Each("Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.stopped) continue;
				if (co.owner.destroyed) co.stopped = true;
				else if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done || c.stopped);
			foreach (var o in to_destroy.ToArray()) Kill(o);
			to_destroy.Clear();
			PlayerPrefs.Flush();
			if (pending_level != null)
			{
				var level = pending_level;
				pending_level = null;
				LoadScene(level);
			}
			ClearInput();
		}

		public static void Run(float seconds)
		{
			double end = real_time + seconds;
			while (real_time + 1e-6 < end && !quit_requested) Frame();
		}

		public static void Pause(bool paused)
		{
			SendAll("OnApplicationPause", new object[] { paused });
			if (paused) PlayerPrefs.Flush();	// a phone keeps what the game saved as it goes to the background
		}

		static void ClearInput()
		{
			touches.Clear();
			keys_up.Clear();
			mouse_down = mouse_held = mouse_up = false;
		}

		static void Clear()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear();
			to_destroy.Clear();
			foreach (var co in coroutines) co.stopped = true;
			coroutines.Clear();
			touching.Clear();
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var t = go.transform;
				foreach (var child in t.children.ToArray()) Kill(child.go);
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
				if (!(t._parent is null)) t._parent.children.Remove(t);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is silently ignored in this stub; Unity refuses it as
				// well but logs an error.
				if (c is Transform) return;
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- messages

		static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name).ToArray();
				if (found.Length > 0) m = found.FirstOrDefault(x => x.GetParameters().Length == argc) ?? found[0];
			}
			return methods[(type, name, argc)] = m;
		}

		// Calls a message by name at any visibility; as in Unity, an exception is reported and the game goes on.
		internal static object Call(MonoBehaviour b, string name, object[] args)
		{
			var m = Method(b.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args ?? new object[m.GetParameters().Length]); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Report(Exception e)
		{
			var at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")";
			Print("exception: " + e.GetType().Name + ": " + e.Message + at);
		}

		// To every behaviour (enabled or not) of an active object.
		internal static void Send(GameObject go, string name, object[] args)
		{
			if (!go._active || go.destroyed) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Call(b, name, args);
		}

		internal static void SendAll(string name, object[] args)
		{
			foreach (var go in objects.ToArray()) Send(go, name, args);
		}

		static void Each(string name)
		{
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour b && go._active && b.enabled && b.started && !b.destroyed) Call(b, name, null);
		}

		static void Starts()
		{
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour b && go._active && b.awoken && !b.started && b.enabled && !b.destroyed)
					{
						b.started = true;
						if (Call(b, "Start", null) is IEnumerator routine) b.StartCoroutine(routine);
					}
		}

		// ---- coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); }
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartRoutine(co.owner, nested);
			co.wait = y;
			co.frame = frame;
			if (y is WaitForSeconds w) co.until = time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is Coroutine other) return other.done;
			if (frame <= co.frame) return false;
			return !(co.wait is WaitForSeconds) || time + 1e-5 >= co.until;
		}

		internal static void StopCoroutines(GameObject go)
		{
			foreach (var co in coroutines) if (co.owner.go == go) co.stopped = true;
		}

		// ---- Instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var root = original as GameObject ?? (original as Component)?.go;
			if (root is null) return original.Clone();
			var olds = new List<GameObject>();
			Collect(root, olds);
			var map = new Dictionary<Object, Object>();
			foreach (var g in olds)
			{
				var n = new GameObject(g.name) { tag = g.tag };
				n._active = g._active;
				map[g] = n;
				map[g.transform] = n.transform;
				foreach (var c in g.components)
				{
					if (c is Transform) continue;
					var nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.go = n;
					n.components.Add(nc);
					map[c] = nc;
				}
				if (g != root)
				{
					var t = n.transform;
					t._parent = (Transform)map[g.transform._parent];
					t._parent.children.Add(t);
				}
			}
			foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			var rt = ((GameObject)map[root]).transform;
			rt.lp = position ?? root.transform.position;
			rt.localEulerAngles = (rotation ?? root.transform.rotation).eulerAngles;
			if (!building) foreach (var g in olds) { var n = (GameObject)map[g]; if (n._active) n.AwakeAll(); }
			return map[original];
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var child in go.transform.children) Collect(child.go, list);
		}

		// Every instance field of the component's own classes (down to Component), references into the copied hierarchy
		// remapped, arrays copied; renderers and colliders get their own material.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					var v = Remap(f.GetValue(from), map);
					if ((t == typeof(Renderer) || t == typeof(Collider)) && v is Object m) v = m.Clone();
					f.SetValue(to, v);
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var copy) ? copy : v;
			if (!(v is Array a) || a.Rank != 1) return v;
			var b = (Array)a.Clone();
			for (int i = 0; i < b.Length; i++)
				if (b.GetValue(i) is Object e && map.TryGetValue(e, out var ce)) b.SetValue(ce, i);
			return b;
		}

		// ---- colliders

		internal static List<BoxCollider> Colliders()
		{
			// Only enabled BoxColliders on active objects take part in rays and triggers here;
			// Unity's other collider types are invisible to this stub.
			var list = new List<BoxCollider>();
			foreach (var go in objects)
				if (go._active)
					foreach (var c in go.components) if (c is BoxCollider b && b.enabled) list.Add(b);
			return list;
		}

		static void Box(BoxCollider b, out Vector3 center, out Vector3 extents)
		{
			// Boxes are axis-aligned from position and lossyScale, so rotation is ignored, unlike
			// Unity's oriented box colliders.
			var t = b.go.transform;
			var s = t.lossyScale;
			center = t.position + Vector3.Scale(b.center, s);
			var e = Vector3.Scale(b.size, s) * 0.5f;
			extents = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
		}

		// Slab test: distance to where the ray enters the box, or -1 (also when it starts inside, as in Unity).
		internal static float Cast(Ray r, BoxCollider b)
		{
			Box(b, out var c, out var e);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = r.origin[i], d = r.direction[i], lo = c[i] - e[i], hi = c[i] + e[i];
				if (d == 0) { if (o < lo || o > hi) return -1; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Box(a, out var ca, out var ea);
			Box(b, out var cb, out var eb);
			for (int i = 0; i < 3; i++) if (Math.Abs(ca[i] - cb[i]) >= ea[i] + eb[i]) return false;
			return true;
		}

		// After each fixed step: trigger/other pairs (one of them with a Rigidbody) that start or stop overlapping get
		// OnTriggerEnter/OnTriggerExit on both objects. Pairs that are no longer eligible are dropped silently.
		static void Triggers()
		{
			var cols = Colliders();
			var body = cols.Select(c => c.go.GetComponent(typeof(Rigidbody)) != null).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (!cols[i].isTrigger) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (j == i || (cols[j].isTrigger && j < i) || cols[i].go == cols[j].go || !(body[i] || body[j])) continue;
					if (Overlap(cols[i], cols[j])) now.Add(i < j ? (cols[i], cols[j]) : (cols[j], cols[i]));
				}
			}
			var live = new HashSet<Collider>(cols);
			var old = touching;
			touching = now;
			foreach (var p in now)
				if (!old.Contains(p)) Pair(p, "OnTriggerEnter");
			foreach (var p in old)
				if (!now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)) Pair(p, "OnTriggerExit");
		}

		static void Pair((Collider, Collider) p, string name)
		{
			Send(p.Item1.go, name, new object[] { p.Item2 });
			Send(p.Item2.go, name, new object[] { p.Item1 });
		}
	}
}
