// Stand-in for Unity's engine API (UnityEngine), written for this project: Object, GameObject, Component, Behaviour,
// MonoBehaviour, coroutine handles. Not Unity's code; it behaves as the game relies on Unity to.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		// As in Unity: a destroyed object equals null; two live objects are equal only if they are the same object.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		internal Object Clone() { return (Object)MemberwiseClone(); }

		internal void Live()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { if (!(obj is null)) Engine.to_destroy.Add(obj); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool _active = true, asset;
		Transform _transform;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { Live(); return _transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// Unity 3: per object, not recursive. Deactivating stops the object's coroutines; the first activation wakes it.
		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				_active = value;
				if (!value) Engine.StopCoroutines(this);
				else if (!asset && !destroyed && !Engine.building) AwakeAll();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var child in _transform.children.ToArray()) child.go.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type)
		{
			Live();
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b && _active && !asset && !destroyed && !Engine.building) b.Wake();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// This stub ignores the options argument. With RequireReceiver, Unity logs an error when
		/// no component has the method.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, new object[] { value }); }

		// Skips inactive objects; assets are not in the scene list.
		public static GameObject Find(string name)
		{
			// Only an exact name matches here, whereas Unity also accepts a path with slashes.
			foreach (var go in Engine.objects) if (go._active && go.name == name) return go;
			return null;
		}

		internal void AwakeAll()
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.awoken && _active) b.Wake();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { Live(); return go; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in this stub, so changing it calls no OnEnable or OnDisable, as
		/// Unity's property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		internal void Wake()
		{
			awoken = true;
			Engine.Call(this, "Awake", null);
		}

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done, stopped;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
