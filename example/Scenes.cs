// The host's part of the game: the scenes Unity would load, each with the objects, components and inspector
// values that the scripts look up. Prefabs are kept out of the scene.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	public static string ResourcesPath()
	{
		// Walks up from the app's base directory until an ancestor contains src/Assets/Resources,
		// then returns that folder; if none does, the walk reaches the root, GetDirectoryName
		// gives null and Path.Combine throws.
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "src", "Assets", "Resources")))
			dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, "src", "Assets", "Resources");
	}

	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D(64, 64);
		t.name = name;
		return t;
	}

	/// <summary>
	/// A null tag leaves the tag as it is and a null parent keeps the object at the root;
	/// components are added in the given order.
	/// </summary>
	static GameObject Obj(string name, string tag, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (tag != null)
			go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static T Camera<T>() where T : Component
	{
		// Creates the object named Main Camera with a Camera and the scene script T, and returns
		// that script so its inspector fields can be set.
		return (T)Obj("Main Camera", null, null, typeof(Camera), typeof(T)).GetComponent(typeof(T));
	}

	static GameObject Music()
	{
		// The music prefab comes from Host.Prefab rather than the scene, and it gets an
		// AudioSource before scripts receive it as musicPrefab.
		GameObject music = Host.Prefab("music");
		music.AddComponent<AudioSource>();
		return music;
	}

	static GameObject CampaignObject(int level)
	{
		// The campaign object carries Campaign and InAppPayments and is tagged campaign; LEVEL is
		// 0 in pre_main and Campaign.GOOD (1) in comic and records.
		GameObject campaign = Obj("campaign", "campaign", null, typeof(Campaign), typeof(InAppPayments));
		campaign.GetComponent<Campaign>().LEVEL = level;
		return campaign;
	}

	public static void Build(string scene)
	{
		// A scene name that is not listed builds nothing.
		switch (scene)
		{
			case "main": Camera<initCamera>(); break;
			case "entrance_trailer":
				Entrance entrance = Camera<Entrance>();
				entrance.logo = Tex("logo");
				entrance.splash = Tex("splash");
				// Here music is a plain scene object with an AudioSource, not the music prefab.
				Obj("music", null, null, typeof(AudioSource));
				break;
			case "Trailer":
				Trailer trailer = Camera<Trailer>();
				trailer.skip = Tex("skip");
				trailer.musicPrefab = Music();
				break;
			case "pre_main":
				Camera<PreInitCamera>().musicPrefab = Music();
				CampaignObject(0);
				break;
			case "select_name": Camera<SelectName>(); break;
			case "mode_menu": Camera<MenuGameType>().musicPrefab = Music(); break;
			case "end_level": Camera<LevelEnd>(); break;
			case "promo_code": Camera<PromoCode>(); break;
			case "credits": Camera<Credits>(); break;
			case "options": Camera<optionsCamera>(); break;
			case "comic":
				Camera<comicCamera>().skip = Tex("skip");
				GameObject.DontDestroyOnLoad(CampaignObject(Campaign.GOOD));
				break;
			case "levels":
				Camera<levelCamera>().musicPrefab = Music();
				Obj("level", "level", null, typeof(Level));
				break;
			case "records":
				recordsCamera records = Camera<recordsCamera>();
				records.musicPrefab = Music();
				records.mySkin = new GUISkin();
				GameObject.DontDestroyOnLoad(CampaignObject(Campaign.GOOD));
				break;
			case "test": Game(null); break;
			case "play_kill": Game(null).playerSideMode = 1; break;
			// Tutorial item arguments come in name/type pairs: here shield is type 1 and cocos is
			// type 2.
			case "tutorial": Game(typeof(Tutorial), "shield", 1, "cocos", 2); break;
			case "tutorial_kill": Game(typeof(TutorialKill), "iceslow", 4, "burger", 5).playerSideMode = 1; break;
		}
	}

	// test, play_kill, tutorial and tutorial_kill: the field, the sun, globals and the prefabs they create
	static Globals Game(Type tutorial, params object[] items)
	{
		// Order: the camera with any tutorial script, then the prefabs, then globals linking them
		// to the camera, then the sun and its children; Globals is returned so callers can set
		// playerSideMode.
		GameObject camera = Obj("Main Camera", null, null, typeof(Camera));
		if (tutorial != null)
			camera.AddComponent(tutorial);

		// The planet's Gravitable and the sun's SunRules share one explosion prefab.
		GameObject explosion = Host.Prefab("explosion");

		GameObject planet = Host.Prefab("planet");
		planet.tag = "Respawn";
		foreach (Type t in new Type[] { typeof(Gravitable), typeof(Rigidbody), typeof(ConstantForce), typeof(Renderer), typeof(Light), typeof(AudioSource) })
			planet.AddComponent(t);
		planet.GetComponent<Gravitable>().xplosionPrefab = explosion;

		GameObject comet = Host.Prefab("comet");
		comet.tag = "comet";
		comet.AddComponent<Comet>();
		// Comet passes this mass and half this scale when it hits the sun, so it calls shrink(40,
		// (30, 30, 30)); with the sun's scale of 100, the hit happens below 50 + 30 = 80 units
		// between centres.
		comet.AddComponent<Rigidbody>().mass = 40;
		comet.transform.localScale = new Vector3(60, 60, 60);

		GameObject hole = Host.Prefab("hole");
		hole.tag = "blackhole";
		hole.AddComponent<BlackHole>();
		hole.AddComponent<Rigidbody>().mass = 50000000;
		hole.transform.localScale = new Vector3(150, 150, 150);

		// Six slots, so the index equals the item type 1 to 5; slot 0 stays null.
		GameObject[] itemPrefabs = new GameObject[6];
		for (int i = 1; i <= 5; i++)
			itemPrefabs[i] = Item(Host.Prefab("item" + i), i);

		GameObject globalsObject = Obj("globals", null, null, typeof(Globals), typeof(AudioSource));
		Globals globals = globalsObject.GetComponent<Globals>();
		globals.planetPrefab = planet;
		globals.cometPrefab = comet;
		globals.holePrefab = hole;
		globals.itemPrefabs = itemPrefabs;
		globals.camaraPrincipal = camera.GetComponent<Camera>();
		globals.pauseButton.normal.background = Tex("pause");

		GameObject sun = Obj("Sun", null, null, typeof(SunRules), typeof(CrumpleMesh), typeof(MeshFilter), typeof(Rigidbody), typeof(Light), typeof(Renderer), typeof(UVAnimation));
		sun.GetComponent<SunRules>().explPrefab = explosion;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0, 0, 0.5f) };
		sun.GetComponent<MeshFilter>().mesh = mesh;
		sun.GetComponent<Rigidbody>().mass = 1000;
		sun.GetComponent<Renderer>().materials[0].mainTexture = Resources.Load("sun_df") as Texture;
		sun.GetComponent<UVAnimation>().typeTextureNames = new string[] { "_MainTex" };
		sun.transform.localScale = new Vector3(100, 100, 100);
		Obj("electricity", null, sun, typeof(ParticleEmitter));
		Obj("Earth", null, sun, typeof(Light));
		Obj("shield_orb", null, sun);
		Obj("fusrodah", null, sun, typeof(ParticleEmitter));
		Obj("ice_particles", null, sun, typeof(ParticleEmitter));
		// Three cocos children of the sun, cocos1 to cocos3, each with its own comet_fus child.
		for (int i = 1; i <= 3; i++)
			Obj("comet_fus", null, Obj("cocos" + i, null, sun));

		// the tutorial's power-ups wait off the field until it places them
		for (int i = 0; i < items.Length; i += 2)
			Item(Obj((string)items[i], null, null), (int)items[i + 1]).transform.position = new Vector3(i == 0 ? -600 : 600, 3000, 0);
		return globals;
	}

	static GameObject Item(GameObject item, int type)
	{
		// Items are tagged item so Program lists them; type comes from the caller: 1 to 5 for the
		// prefabs, or the pair's number for tutorial items.
		item.tag = "item";
		item.AddComponent<Item>().type = type;
		item.AddComponent<ItemAnimation>();
		item.AddComponent<Animation>();
		item.transform.localScale = new Vector3(100, 100, 100);
		return item;
	}
}
