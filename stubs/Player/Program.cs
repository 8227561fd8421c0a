// Stand-in for the Unity player, not Unity: builds the game's assets (blank placeholders, silent clips) and its three scenes
// in code, as their .unity files would hold them, then plays them on commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Every frame here lasts a fixed 0.02 s, so wait 1 runs 50 frames; Unity's frame times vary.
	/// </summary>
	public const float frame = 0.02f;
	const string usage = "commands: type TEXT | click OBJECT | key UpArrow|DownArrow|LeftArrow|RightArrow|Space | swipe DX DY | wait SECONDS";
	public static GameObject catPrefab;
	public static AudioClip engineStart, engineStop;
	public static Material grass, blood;
	static Sprite[] sprites;
	static RuntimeAnimatorController[] controllers;
	static Texture2D terrain;

	static void Main () {
		Boot();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
	}

	public static void Boot () {
		if (catPrefab == null) MakeAssets();
		Time.timeScale = 1f;
		Engine.Load("MainMenu");
	}

	static void MakeAssets () {
		catPrefab = new GameObject("Cat") { tag = "Cat" };
		catPrefab.AddComponent<Animator>();
		catPrefab.AddComponent<BoxCollider2D>();
		catPrefab.AddComponent<Cat>();
		sprites = new[] { "up", "right", "down", "left" }.Select(n => new Sprite { name = n }).ToArray();
		grass = new Material { name = "grass" };
		blood = new Material { name = "blood" };
		controllers = Enumerable.Range(0, 8).Select(i => new RuntimeAnimatorController()).ToArray();
		terrain = new Texture2D(64, 64);
		engineStart = AudioClip.Create("EngineStart", 66150, 1, 44100, false, false);
		engineStop = AudioClip.Create("EngineStop", 88200, 1, 44100, false, false);
		Engine.levels["MainMenu"] = () => {
			SoundObject();
			new GameObject("LabelName").AddComponent<UILabel>();
			new GameObject("Start").AddComponent<UIImageButton>().gameObject.AddComponent<StartBtnScript>();
		};
		Engine.levels["GameScene"] = GameScene;
		Engine.levels["Died"] = () => {
			SoundObject();
			new GameObject("Restart").AddComponent<UIImageButton>().gameObject.AddComponent<RestartScript>();
			new GameObject("Back").AddComponent<UIImageButton>().gameObject.AddComponent<ShowBackToMe>();
		};
	}

	static void SoundObject () {
		var go = new GameObject("SoundObject");
		go.AddComponent<AudioSource>();
		var effects = go.AddComponent<GameSoundEffects>();
		effects.engineStart = engineStart;
		effects.engineStop = engineStop;
	}

	// The lawn: cats spawn in x -42..-2, y -21..-2; Finish boxes stand along its edges; the mower starts in its middle.
	static void GameScene () {
		SoundObject();
		new GameObject("Database").AddComponent<Database>();
		new GameObject("DebugLabel").AddComponent<UILabel>();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(-22f, -11.5f, -10f);
		var player = new GameObject("Player");
		player.transform.position = new Vector3(-22f, -11.5f);
		player.AddComponent<SpriteRenderer>().sprite = sprites[1];
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		var spitter = new GameObject("CatSpitter");
		spitter.transform.parent = player.transform;
		spitter.AddComponent<ParticleSystem>();
		spitter.AddComponent<Renderer>().material = grass;
		var lawn = new GameObject("TileMap");
		lawn.transform.position = new Vector3(-44f, -23.5f);
		lawn.AddComponent<MeshFilter>();
		lawn.AddComponent<MeshRenderer>();
		lawn.AddComponent<MeshCollider>();
		lawn.AddComponent<AudioSource>();
		var map = lawn.AddComponent<TileMap>();
		map.terrainTiles = terrain;
		map.player = player;
		map.catPrefab = catPrefab;
		map.blackYellowController = controllers[0];
		map.blackGreenController = controllers[1];
		map.whiteController = controllers[2];
		map.redController = controllers[3];
		map.yellowStripedController = controllers[4];
		map.yellowController = controllers[5];
		map.greyController = controllers[6];
		map.greyStripedController = controllers[7];
		lawn.AddComponent<TouchControls>().minSwipeDist = 50f;
		var mower = player.AddComponent<PlayerScript>();
		mower.up = sprites[0];
		mower.right = sprites[1];
		mower.down = sprites[2];
		mower.left = sprites[3];
		mower.grassMaterial = grass;
		mower.bloodMaterial = blood;
		mower.map = map;
		Edge(-43.5f, -11.5f, 1f, 25f);
		Edge(-0.5f, -11.5f, 1f, 25f);
		Edge(-22f, -0.5f, 45f, 1f);
		Edge(-22f, -22.5f, 45f, 1f);
	}

	static void Edge (float x, float y, float width, float height) {
		var edge = new GameObject("Edge") { tag = "Finish" };
		edge.transform.position = new Vector3(x, y);
		edge.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	public static string Run (string line) {
		var words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		var xy = arg.Split(' ');
		var invariant = CultureInfo.InvariantCulture;
		int frames = 1;
		if (words[0] == "type" && GameObject.Find("LabelName") is GameObject label) {
			label.GetComponent<UILabel>().text = arg;
		} else if (words[0] == "click" && GameObject.Find(arg) is GameObject target) {
			var button = target.GetComponent<UIImageButton>();
			if (button == null || button.isEnabled) target.SendMessage("OnClick");
		} else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key) && key != KeyCode.Mouse0) {
			Input.released.Add(key);
		} else if (words[0] == "swipe" && xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, invariant, out float dx)
			&& float.TryParse(xy[1], NumberStyles.Float, invariant, out float dy)) {
			// A swipe here is a Began touch at 400,300 and, one frame later, an Ended touch offset
			// by DX,DY, with none of the Moved touches a real drag reports.
			Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(400f, 300f) });
			Engine.Frame(frame);
			Input.touches.Add(new Touch { phase = TouchPhase.Ended, position = new Vector2(400f + dx, 300f + dy) });
		} else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, invariant, out float seconds) && seconds >= 0) {
			// Whole frames, at least one: wait 0 and wait 0.01 each run one 0.02 s frame.
			frames = Math.Max(1, (int)Math.Round(seconds / frame));
		} else {
			return usage;
		}
		for (int i = 0; i < frames; i++) Engine.Frame(frame);
		return Screen();
	}

	// One line of what the screen shows.
	public static string Screen () {
		string screen = Application.loadedLevelName;
		foreach (var go in Engine.scene) {
			if (go.GetComponent<UILabel>() is UILabel label) screen += " | " + go.name + " \"" + label.text + "\"";
			if (go.GetComponent<UIImageButton>() is UIImageButton button) screen += " | " + go.name + (button.isEnabled ? " enabled" : " disabled");
			if (go.GetComponent<PlayerScript>() != null) screen += " | mower " + Position(go) + " " + go.GetComponent<SpriteRenderer>().sprite.name;
		}
		var cats = Engine.scene.Where(g => g.GetComponent<Cat>() != null).Select(Position).ToArray();
		if (cats.Length > 0) screen += " | cats " + string.Join(" ", cats);
		return Time.timeScale == 0f ? screen + " | PAUSED" : screen;
	}

	static string Position (GameObject go) => FormattableString.Invariant($"{go.transform.position.x:0.0},{go.transform.position.y:0.0}");
}
