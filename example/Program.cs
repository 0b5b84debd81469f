// The example host: starts the web servers stand-in, loads a scene and drives the frame loop by typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The scene defaults to main; --prefs and --servers take the next argument, and any other
		// argument replaces the scene, so the last one wins.
		string scene = "main", serversFile = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs")
				Host.PrefsFile = args[++i];
			else if (args[i] == "--servers")
				serversFile = args[++i];
			else
				scene = args[i];
		}
		// Port 0 lets the system choose a free loopback port; Start returns the bound port and
		// UseAsProxy makes it HttpClient's default proxy.
		WebServers servers = new WebServers(Statics.secret_key, System.IO.Path.Combine(AppContext.BaseDirectory, "banners.json"), serversFile);
		WebServers.UseAsProxy(servers.Start(0));
		Start(scene);
		Print();

		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			// A count of 2 keeps all text after the first space as one argument, so type can send
			// spaces.
			string[] word = line.Trim().Split(' ', 2);
			string arg = word.Length > 1 ? word[1] : "";
			try
			{
				switch (word[0])
				{
					case "wait": Host.Run(Number(arg, 0)); break;
					case "press": Host.Press(int.Parse(arg)); Host.Frame(); break;
					case "key": Host.Key(Enum.Parse<KeyCode>(arg)); Host.Run(2 * Host.FrameTime); break;
					case "type": Host.Type(arg); Host.Frame(); break;
					case "touch": Host.Touch(Number(arg, 0), Number(arg, 1)); Host.Frame(); break;
					case "release": Host.Release(); Host.Frame(); break;
					case "tilt": Host.Tilt(Number(arg, 0), Number(arg, 1)); Host.Frame(); break;
					// continue skips Print, so no screen follows.
					case "quit": Host.Quit = true; continue;
					default: Console.WriteLine("commands: wait SECONDS, press N, key NAME, type TEXT, touch X Y, release, tilt X Y, quit"); continue;
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// Reached for an unparsable number, a missing second coordinate or an unknown key
				// name; the screen is not reprinted.
				Console.WriteLine("bad argument: " + line);
				continue;
			}
			Print();
		}
		PlayerPrefs.Save();
		servers.Stop();
	}

	// what the phone would do: the screen, the platform, the scenes and the art, then the game's first scene
	public static void Start(string scene)
	{
		Host.SceneBuilder = Scenes.Build;
		Host.ResourcesPath = Scenes.ResourcesPath();
		if (Host.PrefsFile != null)
			Host.LoadPrefs();
		Host.LoadLevel(scene);
	}

	// a point of the field (x ±2100, y ±1500) on the screen, origin bottom left, as the touch maps it
	public static Vector3 ScreenPoint(Vector3 field)
	{
		// Example: on a 1024x768 screen, field (0, 0) maps to (512, 384) and (-2100, -1500) maps
		// to (0, 0).
		return new Vector3((field.x + 2100) / 4200 * Host.ScreenWidth, (field.y + 1500) / 3000 * Host.ScreenHeight, 0);
	}

	static float Number(string arg, int index)
	{
		// Words are split on single spaces and parsed with the invariant culture, so '.' is the
		// decimal point; a double space yields an empty word and a FormatException.
		return float.Parse(arg.Split(' ')[index], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Count of Host.Log entries already printed, so each Print shows only the new ones.
	/// </summary>
	static int logShown;

	static void Print()
	{
		Console.WriteLine("== " + Application.loadedLevelName + "  t=" + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture));
		for (; logShown < Host.Log.Count; logShown++)
			Console.WriteLine("log: " + Host.Log[logShown]);
		string last = null;
		foreach (GuiElement e in Host.Screen)
		{
			string what = (e.Text ?? "").Trim().Replace("\n", " / ");
			if (what == "" && e.Texture != null)
				what = "[" + e.Texture + "]";
			// && binds first: an element without text or texture is skipped unless it is a button,
			// and a label that repeats the previous printed text is skipped.
			if (what == "" && e.Kind != "button" || e.Kind == "label" && what == last)
				continue;
			last = what;
			string where = string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0} {2:0}x{3:0})", e.Rect.x, e.Rect.y, e.Rect.width, e.Rect.height);
			Console.WriteLine("  " + (e.Kind == "button" ? "[" + e.Number + "]" : e.Kind) + " " + where + " " + what);
		}

		// the field as the game's camera shows it, in the touch's screen points
		List<GameObject> field = new List<GameObject> { GameObject.Find("Sun") };
		foreach (string tag in new string[] { "Respawn", "comet", "blackhole", "item" })
			field.AddRange(GameObject.FindGameObjectsWithTag(tag));
		foreach (GameObject o in field)
			if (o != null)
			{
				Vector3 p = ScreenPoint(o.transform.position), size = o.transform.localScale;
				// Sizes use ScreenPoint's factors without its offset: a localScale.x of 100 on a
				// 1024-wide screen prints as 24.
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0},{2:0}) size {3:0}x{4:0}", o.name,
					p.x, p.y, size.x / 4200 * Host.ScreenWidth, size.y / 3000 * Host.ScreenHeight));
			}
	}
}
