// The start: the engine's part and no more. It builds in code the scene that the Unity editor holds,
// then runs frames from commands on standard input: wait S, hold S (a key held), key F12, click X Y,
// screen, quit.
using System;
using UnityEngine;

public static class Scene {

	static Texture2D Texture(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	static GameObject Add(string name, Vector3 position) {
		var g = new GameObject(name);
		g.transform.position = position;
		return g;
	}

	// A prefab moved left by MoveObject and destroyed whole by a Destructor on a child.
	static Transform Obstacle(string name, string tag, float radius) {
		// Marking the object as a prefab keeps it and its children out of the scene, so none of
		// them gets Start, frame messages, physics or Find until Instantiate copies it into a live
		// clone.
		var g = new GameObject(name) { prefab = true, tag = tag };
		var move = g.AddComponent<MoveObject>();
		move.min = 0.06f;
		move.max = 0.1f;
		// A radius of 0, as the cloud gets, leaves the obstacle without a collider, so it neither
		// triggers nor stops a ray.
		if (radius > 0)
			g.AddComponent<Collider>().radius = radius;
		// Both objects start at the origin, so the child sits at zero offset; Instantiate copies
		// children too, so each clone carries its own Destructor.
		new GameObject("end") { transform = { parent = g.transform } }.AddComponent<Destructor>();
		return g.transform;
	}

	public static void Build() {
		// Resets every shared list, the time and the input, so Build can run again, as the tests
		// do after writing the remote or headset file.
		Engine.Clear();
		// In ScreenPointToRay, a size of 16 over the 768-pixel screen height makes one pixel
		// 32/768, about 0.042 world units.
		Add("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>().orthographicSize = 16;

		var plane = new GameObject("paperPlane") { prefab = true };
		var copter = plane.AddComponent<copter2>();
		copter.speed = 10;
		copter.coin = Clip("coin");
		copter.checkpoint = Clip("checkpoint");
		copter.death = Clip("death");
		copter.gunShot = Clip("gunShot");
		copter.reload = Clip("reload");
		copter.breakstone = Clip("breakstone");
		copter.GameOver = new GameObject("GameOver") { prefab = true }.transform;
		plane.AddComponent<AudioSource>().clip = Clip("engine");
		plane.AddComponent<Rigidbody>().useGravity = false;
		plane.AddComponent<Collider>().radius = 1;
		plane.AddComponent<Animation>().clips.Add(new AnimationState { name = "fly", length = 1, wrapMode = WrapMode.Loop });

		var menuPlane = Add("menuPlane", new Vector3(0, -8, 0));
		menuPlane.AddComponent<Animation>().clips.Add(new AnimationState { name = "start", length = 1 });

		var g = Add("Menu", new Vector3(0, 0, 0));
		var menu = g.AddComponent<Menu>();
		menu.playButtonWii = Texture("playButtonWii", 256, 64);
		menu.playButtonMind = Texture("playButtonMind", 256, 64);
		menu.returnButton = Texture("returnButton", 256, 64);
		menu.statusBar = Texture("statusBar", 300, 80);
		menu.logo = Texture("logo", 512, 256);
		menu.on = Texture("on", 16, 16);
		menu.off = Texture("off", 16, 16);
		menu.cursor = Texture("cursor", 32, 32);
		menu.cursorshot = Texture("cursorshot", 32, 32);
		menu.attentionFull = Texture("attentionFull", 200, 20);
		menu.attentionEmpty = Texture("attentionEmpty", 200, 20);
		menu.click = Clip("click");
		menu.menuPlane = menuPlane.transform;
		menu.planeSpawnpoint = Add("planeSpawnpoint", new Vector3(-10, 0, 0)).transform;
		menu.paperPlane = plane.transform;
		g.AddComponent<AudioSource>();
		g.AddComponent<UniWiiCheck>();
		g.AddComponent<ThinkGearController>();

		var music = Add("Music", new Vector3(0, 0, 0));
		music.AddComponent<Music>();
		music.AddComponent<AudioSource>().clip = Clip("music");

		var count = Add("Countdown", new Vector3(0, 5, 0));
		var countdown = count.AddComponent<Countdown>();
		countdown.beep = Clip("beep");
		countdown.beepend = Clip("beepend");
		count.AddComponent<AudioSource>();
		// Step fires an event whose time falls after the last frame's time and at or before this
		// one's, so each Beep and the Beepend fire once per playing of the clip.
		count.AddComponent<Animation>().clips.Add(new AnimationState { name = "Count", length = 2.4f,
			events = new[] { (0.1f, "Beep"), (0.9f, "Beep"), (1.7f, "Beep"), (2.3f, "Beepend") } });

		// This order fixes the indexes the tests use: 0 ring, 1 brick wall, 2 coin, 3 bullets.
		Add("ObjectSpawner", new Vector3(25, 0, 0)).AddComponent<ObjectSpawner>().objects = new[] {
			Obstacle("RING", "ring", 2), Obstacle("brickwall", "brick", 2), Obstacle("coin", "coin", 1), Obstacle("bullets", "bullets", 1) };
		Add("CloudSpawner", new Vector3(30, 0, 20)).AddComponent<CloudSpawner>().objects = new[] { Obstacle("cloud", "Untagged", 0) };
	}

	// Runs S seconds of frames.
	public static void Run(float seconds) {
		// Frames are counted, not game time: 4.1 s rounds to 246 frames, and with timeScale 2
		// those frames advance Time.time by 8.2 s.
		for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
			Engine.Frame();
	}

	static void Main() {
		Build();
		string line;
		while ((line = Console.ReadLine()) != null && line != "quit") {
			// A blank line or an unknown command is skipped; key, click, wait and hold throw if
			// their arguments are missing.
			var word = line.Split(' ');
			if (word[0] == "screen")
				Console.WriteLine(string.Join("\n", GUI.drawn));
			else if (word[0] == "key")
				Input.keysDown.Add(Enum.Parse<KeyCode>(word[1]));
			else if (word[0] == "click")
				Input.click = new Vector2(float.Parse(word[1]), float.Parse(word[2]));
			else if (word[0] == "wait" || word[0] == "hold") {
				Input.anyKey = word[0] == "hold";
				Run(float.Parse(word[1]));
				Input.anyKey = false;
			}
		}
		Engine.Quit();
	}
}
