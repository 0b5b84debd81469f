// Stand-in for Unity 4's engine (UnityEngine): time, input, application, prefs, resources, web, log, random, maths, screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static int frameCount;
		internal static float levelStart;

		public static float time { get; internal set; }
		/// <summary>
		/// The step is the host's fixed frame time times timeScale, and realtimeSinceStartup grows
		/// by one frame time a frame, unlike Unity, which measures both by the clock.
		/// </summary>
		public static float deltaTime { get { return Host.FrameTime * timeScale; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { Escape = 27, Home = 278, Menu = 319 }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		internal static bool touching;
		internal static int touchFrames;

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touching && touchFrames == 1; }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return Host.Platform; } }

		public static void LoadLevel(string name) { pendingLevel = name; }
		/// <summary>
		/// The link is only written to the host's log, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Host.Write("OpenURL: " + url); }

		public static void Quit()
		{
			// Quitting only logs and sets the host's flag, which stops Host.Run, unlike Unity,
			// which closes the player.
			Host.Write("Quit");
			Host.Quit = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteAll() { values.Clear(); }

		// File format, one key a line: type (int/float/string) TAB key TAB value, with \\, \t, \n escaped.
		public static void Save()
		{
			// Prefs stay only in memory when no file is set, and a set file is rewritten whole on
			// each Save, unlike Unity, which keeps them in the platform's storage.
			if (string.IsNullOrEmpty(Host.PrefsFile)) return;
			var sb = new StringBuilder();
			foreach (var pair in values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(Host.PrefsFile, sb.ToString());
		}

		internal static void Load(string file)
		{
			values.Clear();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), value = Unescape(p[2]);
				int i;
				float f;
				if (p[0] == "int" && int.TryParse(value, out i)) values[key] = i;
				else if (p[0] == "float" && float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) values[key] = f;
				else if (p[0] == "string") values[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// Assets are read from files under the host's folder, trying .png, .wav and .ttf in turn
		/// and returning the first of the asked type, unlike Unity, which loads them from the built
		/// game.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in new[] { ".png", ".wav", ".ttf" })
			{
				Object o = LoadFile(path, ext);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		static Object LoadFile(string path, string ext)
		{
			Object o;
			if (cache.TryGetValue(path + ext, out o)) return o;
			string file = Path.Combine(Host.ResourcesPath ?? "", path + ext);
			if (!File.Exists(file)) return null;
			if (ext == ".png") o = Png.Texture(File.ReadAllBytes(file));
			else if (ext == ".wav") o = new AudioClip();
			else o = new Font();
			o.name = path;
			return cache[path + ext] = o;
		}
	}

	static class Png
	{
		// A texture sized from the PNG header (8x8 when the bytes are not a PNG).
		internal static Texture2D Texture(byte[] b)
		{
			bool png = b != null && b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
			if (!png) return new Texture2D(8, 8);
			return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();

		readonly string url;
		volatile byte[] body;
		readonly Task task;
		Texture2D tex;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(async () => {
				byte[] result;
				try { result = await client.GetByteArrayAsync(url); }
				catch (Exception e) { result = new byte[0]; error = e.Message; }
				body = result;
			});
		}

		public bool isDone { get { return body != null; } }
		public string error { get; private set; }

		// a coroutine waiting on it: the answer comes within the frame (10 s at most)
		internal bool Wait() { task.Wait(10000); return isDone; }
		public byte[] bytes { get { return body ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				if (tex == null && isDone) { tex = Png.Texture(body); tex.name = url; }
				return tex ?? Png.Texture(null);
			}
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();

		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}
}
