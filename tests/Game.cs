// Test helpers: the game started through the example host's scenes, its buttons pressed by their texture.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
	/// <summary>
	/// Static, so the servers are started once for the whole run, although this constructor runs
	/// for every test.
	/// </summary>
	static WebServers servers;

	protected Game()
	{
		// Only the first test to be built starts the servers; later tests reuse them.
		if (servers == null)
		{
			servers = new WebServers(Statics.secret_key, Path.Combine(AppContext.BaseDirectory, "banners.json"));
			WebServers.UseAsProxy(servers.Start(0));
		}
		// Each test begins from these resets rather than from what the previous test left behind.
		Host.Reset();
		mobileIntegration.Reset();
	}

	protected static void Start(string scene)
	{
		Program.Start(scene);
	}

	// the menus up to mode_menu for a side (1 warrior, 2 wizard), with a player name already saved
	protected static void ModeMenu(int side)
	{
		PlayerPrefs.SetString("player_name", "Tester");
		Start("pre_main");
		Press(side);
	}

	// the globals a finished game leaves to the next scene, its scripts stopped
	protected static Globals EndedGame()
	{
		GameObject globalsObject = new GameObject("globals");
		globalsObject.AddComponent<AudioSource>();
		Globals globals = globalsObject.AddComponent<Globals>();
		globals.enabled = false;
		Object.DontDestroyOnLoad(globalsObject);
		return globals;
	}

	protected static void Press(int number)
	{
		Host.Press(number);
		// Three frames of game time after the press let the menu act on it, or load its scene,
		// before the test checks anything.
		Host.Run(3 * Host.FrameTime);
	}

	protected static void Press(string texture)
	{
		Press(Button(texture).Number);
	}

	// level N of the level map (its open levels are drawn with the next-level background)
	protected static void PressLevel(int number)
	{
		// The number counts from 1 over the open levels in screen order. ElementAt throws if fewer
		// levels are open.
		Press(Host.Screen.Where(e => e.Texture == "Buttons/3_2_select_next_level_bg").ElementAt(number - 1).Number);
	}

	// the buy-pro overlay's purchase button (no texture of its own)
	protected static void PressBuy()
	{
		// The purchase button is the only pressable element with no texture at y 400. First throws
		// if the overlay is not shown.
		Press(Host.Screen.First(e => e.Number > 0 && e.Texture == null && e.Rect.y == 400).Number);
	}

	protected static GuiElement Button(string texture)
	{
		// Only pressable elements (Number above 0) count. Null when none matches, which tests use
		// to check that a button has gone.
		return Host.Screen.FirstOrDefault(e => e.Number > 0 && e.Texture == texture);
	}

	// a finger slid over an object of the field: held at its screen point, moved by (dx, dy) pixels in a frame, lifted
	protected static void Slide(GameObject o, float dx, float dy)
	{
		// Both touches are taken from this one starting point, so the finger moves exactly (dx,
		// dy) in a single frame.
		Vector3 at = Program.ScreenPoint(o.transform.position);
		Host.Touch(at.x, at.y);
		Host.Frame();
		Host.Touch(at.x + dx, at.y + dy);
		Host.Frame();
		Host.Release();
		Host.Frame();
	}

	// runs frames until the condition holds, at most the given game seconds
	protected static void WaitFor(Func<bool> condition, float seconds)
	{
		// Stops at the first frame where the condition holds. With seconds 0 no frame runs, and
		// only the assert checks the condition.
		for (float t = 0; t < seconds && !condition(); t += Host.FrameTime)
			Host.Frame();
		Assert.True(condition());
	}

	protected static string Text
	{
		get { return string.Join("\n", Host.Screen.Select(e => e.Text)); }
	}

	protected static string Scene
	{
		get { return Application.loadedLevelName; }
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static void NoExceptions()
	{
		// Only log lines that begin with "Exception" fail the test.
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
	}
}
