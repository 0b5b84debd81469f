// Stand-in for Unity 4's engine (UnityEngine): the built-in components and assets the game uses.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Vector3 addedForce;

		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }

		/// <summary>
		/// The force is only summed into addedForce, and no physics step changes velocity. In
		/// Unity, AddForce moves the body.
		/// </summary>
		public void AddForce(float x, float y, float z) { addedForce += new Vector3(x, y, z); }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Host.Write("PlayClipAtPoint: " + (clip == null ? "null" : clip.name));
		}
	}

	public class AudioListener
	{
		public static float volume = 1f;
	}

	public class Light : Behaviour
	{
		public float range { get; set; } = 10f;
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] materials { get; } = new Material[] { new Material() };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }

		public Texture mainTexture { get; set; }

		public Texture GetTexture(string propertyName) { return propertyName == "_MainTex" ? mainTexture : null; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			offsets.TryGetValue(propertyName, out v);
			return v;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name creates and stores a fresh state in this stub. Unity's Animation returns
		/// null for a clip it does not have.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play(string animation) { return true; }
	}

	public class AnimationState
	{
		public WrapMode wrapMode { get; set; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public class Font : Object { }

	public class AudioClip : Object { }

	public class GUISkin : Object { }
}
