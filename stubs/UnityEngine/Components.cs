// Stand-in for Unity's engine API (UnityEngine), written for this project: renderers, materials, sound, bodies,
// colliders, particles, text and the camera. Nothing is drawn or simulated; they hold the values the game sets.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat = new Material();
		public Material material { get { return mat; } set { mat = value; } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		public Texture mainTexture;
		public Shader shader;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Engine.Print("sound: " + (clip is null ? "" : clip.name)); }
	}

	// No forces or gravity: bodies move only when code sets positions.
	public class Rigidbody : Component
	{
		public float mass = 1, drag;
		public Vector3 velocity, angularVelocity;
		public bool useConeFriction, isKinematic;

		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		PhysicMaterial pm;
		public PhysicMaterial material { get { return pm ?? (pm = new PhysicMaterial()); } set { pm = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50, maxEmission = 50;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// Orthographic along +z: 100 screen pixels are one world unit, the screen centre is the camera position.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.objects)
					if (go._active && go.tag == "MainCamera")
						foreach (var c in go.components) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			var o = transform.position + new Vector3((position.x - Screen.width / 2f) / 100, (position.y - Screen.height / 2f) / 100, 0);
			return new Ray(o, new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var c = transform.position;
			return new Vector3((position.x - c.x) * 100 + Screen.width / 2f, (position.y - c.y) * 100 + Screen.height / 2f, position.z - c.z);
		}
	}
}
