// Stand-in for Unity's engine API (UnityEngine), written for this project: Transform. Local position is relative to
// the parent by translation and scale only; rotations are Euler angles that add up along the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 lp, le, ls = Vector3.one;
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return le; } set { le = Wrap(value); } }
		public Vector3 lossyScale { get { return _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls); } }

		public Vector3 position
		{
			get { return _parent is null ? lp : _parent.position + Vector3.Scale(_parent.lossyScale, lp); }
			set { lp = _parent is null ? value : Div(value - _parent.position, _parent.lossyScale); }
		}

		public Vector3 eulerAngles
		{
			get { return _parent is null ? le : Wrap(_parent.eulerAngles + le); }
			set { le = Wrap(_parent is null ? value : value - _parent.eulerAngles); }
		}

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }

		// Keeps world position, rotation and scale.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, e = eulerAngles, s = lossyScale;
				if (!(_parent is null)) _parent.children.Remove(this);
				_parent = value;
				if (!(value is null)) value.children.Add(this);
				position = p;
				eulerAngles = e;
				ls = value is null ? s : Div(s, value.lossyScale);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// A direct child by name, or a path "a/b".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { localEulerAngles = le + new Vector3(xAngle, yAngle, zAngle); }

		static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }

		static float Wrap(float a)
		{
			a %= 360f;
			if (a < 0) a += 360f;
			return a >= 360f ? 0 : a;
		}

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
	}
}
