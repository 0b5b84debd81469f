// Stand-in for Unity 4's engine (UnityEngine): the host side (not Unity API) — frame loop, scenes, input and output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> SceneBuilder;
		public static string ResourcesPath;
		public static string PrefsFile;
		public static float FrameTime = 1 / 30f;
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		public static List<GuiElement> Screen = new List<GuiElement>();
		public static List<string> Log = new List<string>();
		public static Action<string> OnLog;
		public static bool Quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<GuiElement> frameScreen = new List<GuiElement>();
		internal static int framePress;
		internal static string typed;

		static int press;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.Kill();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			PlayerPrefs.values.Clear();
			Resources.cache.Clear();
			Random.rng = new System.Random(0);
			Time.time = Time.realtimeSinceStartup = Time.levelStart = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Log.Clear();
			Screen = new List<GuiElement>();
			frameScreen = new List<GuiElement>();
			press = framePress = 0;
			typed = null;
			keys.Clear();
			Input.held.Clear();
			Input.released.Clear();
			Input.touching = false;
			Input.touchFrames = 0;
			Input.mousePosition = Vector3.zero;
			Input.acceleration = Vector3.zero;
			Application.pendingLevel = null;
			Application.loadedLevelName = "";
			Quit = false;
			GUI.color = Color.white;
			GUI.matrix = Matrix4x4.identity;
		}

		public static void LoadPrefs()
		{
			if (!string.IsNullOrEmpty(PrefsFile) && File.Exists(PrefsFile)) PlayerPrefs.Load(PrefsFile);
		}

		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void Press(int number) { press = number; }
		public static void Type(string text) { typed = text; }
		public static void Key(KeyCode key) { keys.Add(key); }

		public static void Touch(float x, float y)
		{
			if (!Input.touching) Input.touchFrames = 0;
			Input.touching = true;
			Input.mousePosition = new Vector3(x, y, 0);
		}

		public static void Release() { Input.touching = false; }
		public static void Tilt(float x, float y) { Input.acceleration = new Vector3(x, y, 0); }

		public static void LoadLevel(string scene)
		{
			Application.LoadLevel(scene);
			Frame();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames && !Quit; i++) Frame();
		}

		public static void Frame()
		{
			framePress = press;
			press = 0;
			Input.released = Input.held;
			Input.held = keys;
			Input.released.ExceptWith(Input.held);
			keys = new HashSet<KeyCode>();
			if (Input.touching) Input.touchFrames++;

			if (Application.pendingLevel != null) ApplyLoad();

			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.Live)
					{
						b.started = again = true;
						b.Call("Start");
					}
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.Live) b.Call("Update");

			foreach (Coroutine c in coroutines.ToArray())
			{
				MonoBehaviour o = c.owner;
				if (c.done || o.destroyed || o.marked || !o.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (c.Ready && !c.Step()) coroutines.Remove(c);
			}

			// Bodies move once a frame here, after Update and the coroutines, by the frame's delta
			// time, unlike Unity, which steps physics in fixed intervals before Update.
			Physics();
			DestroyMarked();

			frameScreen = new List<GuiElement>();
			GUI.buttons = 0;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.Live)
				{
					GUI.color = Color.white;
					GUI.matrix = Matrix4x4.identity;
					// OnGUI runs once a frame here, unlike Unity, which calls it for each GUI
					// event, such as layout and repaint.
					b.Call("OnGUI");
				}
			Screen = frameScreen;
			DestroyMarked();

			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			Time.frameCount++;
		}

		static void ApplyLoad()
		{
			string level = Application.pendingLevel;
			Application.pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.prefab && !go.kept) go.Kill();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			if (SceneBuilder != null) SceneBuilder(level);
			Application.loadedLevelName = level;
			Time.levelStart = Time.time;
			Write("LoadLevel: " + level);
		}

		static void Physics()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Findable) continue;
				foreach (Component c in go.components.ToArray())
				{
					var body = c as Rigidbody;
					if (body == null || body.marked) continue;
					Vector3 force = body.addedForce;
					var cf = (ConstantForce)go.GetComponent(typeof(ConstantForce));
					if (cf != null && cf.enabled) force += cf.force;
					body.addedForce = Vector3.zero;
					// Only velocity and position are integrated, with no gravity or collisions,
					// unlike Unity's rigidbodies.
					body.velocity += force / body.mass * dt;
					go.transform.position += body.velocity * dt;
				}
			}
		}

		static void DestroyMarked()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed) continue;
				if (go.marked)
				{
					go.transform.parent = null;
					go.Kill();
					continue;
				}
				foreach (Component c in go.components.ToArray())
					if (c.marked)
					{
						c.destroyed = true;
						go.components.Remove(c);
					}
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			if (OnLog != null) OnLog(line);
		}

		internal static void LogException(Exception e, string where)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Write("Exception: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");
		}
	}
}
