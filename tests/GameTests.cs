/*
 * Drives the example scene frame by frame and checks game state through the scripts' static SP
 * instances and through the lines GUI.drawn keeps from the last OnGUI pass. Console output goes
 * into a StringWriter, so each play line that the stub AudioSource prints can be counted. Remote
 * overwrites the remote's state file and Headset appends to a file named COM3; Dispose deletes
 * both. Some tests write these files and then call Scene.Build again, so the fresh scene starts
 * with that input.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example scene and plays it through frames, with the remote and the headset as
// files in the working directory.
public class GameTests : System.IDisposable {
	/// <summary>
	/// Points inside the menu buttons in GUI pixels, with y from the top; a click set here is read
	/// in the MouseUp pass of the next frame.
	/// </summary>
	static readonly Vector2 WiiButton = new Vector2(512, 450), MindButton = new Vector2(512, 560), ReturnButton = new Vector2(512, 677);
	static readonly Vector3 Parked = new Vector3(99, 99, 99);
	readonly StringWriter sounds = new StringWriter();

	public GameTests() {
		System.Console.SetOut(sounds);
		Scene.Build();
	}

	public void Dispose() {
		File.Delete("wiimote.txt");
		File.Delete("COM3");
	}

	static void Remote(string state) {
		File.WriteAllText("wiimote.txt", state);
	}

	// Adds SECONDS lines of ATTENTION to the headset's port.
	static void Headset(int attention, int seconds) {
		// There is one line per second because ThinkGearController reads one packet a second:
		// Headset(90, 7) then Headset(20, 1) queues seven lines of 90 and then one of 20.
		File.AppendAllText("COM3", string.Concat(Enumerable.Repeat("0 0 " + attention + " 0\n", seconds)));
	}

	// Presses a menu button and waits until the plane flies.
	static void Fly(Vector2 button) {
		// Two seconds lets every Start and the headset's delayed Connect run before the click.
		Scene.Run(2);
		Input.click = button;
		// The countdown test places the start of flight between 3.9 and 4.15 s after the click, so
		// 4.1 s lands just after it.
		Scene.Run(4.1f);
	}

	static GameObject Plane { get { return GameObject.Find("paperPlane(Clone)"); } }

	static GameObject Spawned() {
		return new[] { "RING", "brickwall", "coin", "bullets" }.Select(name => GameObject.Find(name + "(Clone)")).FirstOrDefault(g => g != null);
	}

	// A copy of the spawner's obstacle INDEX (ring, brick wall, coin, bullets).
	static Transform Put(int index, Vector3 position, string name) {
		// The objects array holds Transforms, so the copy comes back as one; Clone leaves the
		// prefab flag unset, so the copy is live.
		var copy = (Transform)Object.Instantiate(ObjectSpawner.SP.objects[index], position, new Quaternion());
		copy.gameObject.name = name;
		return copy;
	}

	// Holds TARGET at POSITION for SECONDS of frames.
	static void Keep(Transform target, Vector3 position, float seconds) {
		// This truncates seconds*60 where Scene.Run rounds it; resetting the position before each
		// frame cancels the leftward drift of obstacles.
		for (int frame = (int)(seconds * 60); frame > 0; frame--) {
			target.position = position;
			Engine.Frame();
		}
	}

	static bool Drawn(string item) {
		return GUI.drawn.Exists(line => line.StartsWith(item));
	}

	int Played(string clip) {
		return sounds.ToString().Split('\n').Count(line => line == "play " + clip);
	}

	// Counts the live objects named NAME, renaming each one counted.
	static int Count(string name) {
		int count = 0;
		// Renaming each object found makes the next Find skip it; without that, the loop would
		// find the same object forever.
		for (GameObject g; (g = GameObject.Find(name)) != null; count++)
			g.name = "counted";
		return count;
	}

	[Fact]
	public void MenuShowsItsButtonsAndAClickElsewhereStartsNothing() {
		Scene.Run(2);
		Assert.True(Drawn("[logo]") && Drawn("Highscore: 0") && Drawn("[playButtonWii]") && Drawn("[playButtonMind]"));
		Assert.Equal(2, GUI.drawn.Count(line => line.StartsWith("[off]")));
		Input.click = new Vector2(100, 450);
		Scene.Run(2);
		Assert.Equal(Menu.GameState.menu, Menu.SP.gameState);
		Assert.Null(Plane);
	}

	[Fact]
	public void WiiButtonStartsATiltGameASecondLater() {
		Scene.Run(2);
		Menu.SP.score = 7;
		Menu.SP.bullets = 0;
		Input.click = WiiButton;
		Scene.Run(0.9f);
		Assert.Null(Plane);
		Scene.Run(0.2f);
		Assert.Equal(Menu.GameState.game, Menu.SP.gameState);
		Assert.True(Menu.SP.WiiMove);
		Assert.Equal((0, 5), (Menu.SP.score, Menu.SP.bullets));
		Assert.Equal(new Vector3(-10, 0, 0), Plane.transform.position);
	}

	[Fact]
	public void RemotePointerAndAOnTheMindButtonStartAnAttentionGame() {
		Remote("0 -0.482 0 0 0 0");
		Scene.Run(3);
		Remote("0 -0.482 0 1 0 0");
		Scene.Run(1.2f);
		Assert.Equal(Menu.GameState.game, Menu.SP.gameState);
		Assert.False(Menu.SP.WiiMove);
	}

	[Fact]
	public void CountdownBeepsInViewThenFlyingBegins() {
		Scene.Run(2);
		var countdown = GameObject.Find("Countdown").transform;
		Assert.Equal(Parked, countdown.position);
		Input.click = MindButton;
		Scene.Run(1.7f);
		Assert.Equal(new Vector3(0, 5, 0), countdown.position);
		Scene.Run(2.2f);
		Assert.Null(Spawned());
		Assert.Equal(0, Plane.transform.position.y);
		Scene.Run(0.25f);
		Assert.Equal(Parked, countdown.position);
		// The three Beep events and the one Beepend event of the Count clip each play their sound
		// once.
		Assert.Equal((3, 1), (Played("beep"), Played("beepend")));
		Assert.NotNull(Spawned());
		Assert.True(Plane.transform.position.y < 0);
	}

	[Fact]
	public void KeyboardLiftsThePlaneAndTheScoreGrows() {
		Fly(MindButton);
		var body = Plane.GetComponent<Rigidbody>();
		Input.anyKey = true;
		Scene.Run(1);
		Assert.True(body.velocity.y > 0);
		Input.anyKey = false;
		Scene.Run(2);
		Assert.True(body.velocity.y < 0);
		Assert.InRange(Menu.SP.score, 5, 6);
	}

	[Fact]
	public void HeadsetAttentionLiftsOrSinksThePlane() {
		Scene.Run(2);
		Menu.SP.attention = 0.5f;
		// No COM3 file exists yet, so Connect fails and attention keeps the value set by hand.
		Scene.Run(1);
		Assert.False(ThinkGearController.SP.connected);
		Assert.Equal(0.5f, Menu.SP.attention);

		Headset(90, 7);
		Headset(20, 1);
		// Rebuilding resets Time.time to 0 with the file in place. Reads at about 1, 2, ..., 7 s
		// take the seven 90s, and the read at 8 s takes the 20. Attention is therefore 0.9 at 7.6
		// s (6.1 s of Fly plus 1.5 s) and 0.2 at 8.6 s.
		Scene.Build();
		Fly(MindButton);
		Scene.Run(1.5f);
		var body = Plane.GetComponent<Rigidbody>();
		float lift = body.velocity.y;
		Assert.Equal(0.9f, Menu.SP.attention);
		Assert.True(lift > 0);
		Scene.Run(1);
		Assert.Equal(0.2f, Menu.SP.attention);
		Assert.True(body.velocity.y < lift);
	}

	[Fact]
	public void TiltSteersAndAttentionRaisesTheGameSpeed() {
		Remote("0 0 -30 0 0 0");
		Headset(90, 10);
		Fly(WiiButton);
		var body = Plane.GetComponent<Rigidbody>();
		Scene.Run(0.5f);
		Assert.True(body.velocity.y > 0);
		Remote("0 0 30 0 0 0");
		Scene.Run(1);
		Assert.True(body.velocity.y < 0);
		Assert.InRange(Time.timeScale, 2.5f, 3);
		Assert.True(Music.SP.audio.pitch > 1.05f);
		Assert.True(Drawn("Gamespeed: 2."));
	}

	[Fact]
	public void PickUpsScoreOnceAndABrickEndsTheGame() {
		Fly(MindButton);
		var plane = Plane.transform;
		int score = Menu.SP.score;
		Put(2, plane.position, "coin");
		Engine.Frame();
		Assert.InRange(Menu.SP.score - score, 50, 51);
		Assert.Null(GameObject.Find("coin"));

		Put(3, plane.position, "bullets");
		Engine.Frame();
		Assert.Equal(8, Menu.SP.bullets);
		Assert.Null(GameObject.Find("bullets"));

		score = Menu.SP.score;
		var ring = Put(0, plane.position, "ring");
		Engine.Frame();
		ring.position = new Vector3(0, 50, 0);
		Engine.Frame();
		ring.position = plane.position;
		// Moving the ring away for a frame ends the overlap, so bringing it back makes
		// Physics.Step send OnTriggerEnter again. The asserts still expect only one ring's worth
		// of score.
		Engine.Frame();
		Assert.InRange(Menu.SP.score - score, 100, 101);
		Assert.NotNull(GameObject.Find("ring"));

		Put(1, plane.position, "brick");
		Scene.Run(1.1f);
		Assert.Equal(Menu.GameState.gameOver, Menu.SP.gameState);
	}

	[Fact]
	public void ShotsSpendBulletsWithACooldown() {
		Remote("0 0 0 0 0 0");
		Headset(60, 20);
		Fly(MindButton);
		// Where the ray from the pointer at the screen's centre meets the scene.
		var aim = new Vector3(0.5f, 1, 0);
		var coin = Put(2, aim, "target");
		Remote("0 0 0 1 0 0");
		Keep(coin, aim, 0.2f);
		Assert.Null(GameObject.Find("target"));
		// The game starts with five bullets, and one shot leaves four.
		Assert.Equal(4, Menu.SP.bullets);

		var brick = Put(1, aim, "target");
		// The brick still stands 0.5 s into the holding but is gone by 1.0 s, which brackets the
		// wait before the second shot.
		Keep(brick, aim, 0.3f);
		Assert.NotNull(GameObject.Find("target"));
		Keep(brick, aim, 0.5f);
		Assert.Null(GameObject.Find("target"));
		Assert.Equal(3, Menu.SP.bullets);

		Menu.SP.bullets = 0;
		// With no bullets, holding the button fires nothing and the count stays at 0.
		Keep(Put(2, aim, "target"), aim, 1);
		Assert.NotNull(GameObject.Find("target"));
		Assert.Equal(0, Menu.SP.bullets);
	}

	[Fact]
	public void F12EndsTheGameAndShowsTheScore() {
		Remote("0 0 30 0 0 0");
		Headset(90, 10);
		Fly(WiiButton);
		Scene.Run(1.5f);
		Assert.True(Time.timeScale > 2);
		Input.keysDown.Add(KeyCode.F12);
		Scene.Run(0.1f);
		Assert.Equal((1f, 1f), (Time.timeScale, Music.SP.audio.pitch));
		Scene.Run(1);
		Assert.True(Drawn("Your score: " + Menu.SP.score) && Drawn("New Highscore!"));
		Assert.NotNull(Plane);
		Scene.Run(1);
		Assert.Null(Plane);
		Scene.Run(15);
		// Fifteen more seconds pass with no obstacle clone alive, so spawning stays stopped after
		// game over.
		Assert.Null(Spawned());
	}

	[Fact]
	public void ReturnButtonKeepsTheHighscoreAndClearsTheWorld() {
		Fly(MindButton);
		Scene.Run(1);
		for (int index = 0; index < 3; index++)
			Put(index, new Vector3(25, 50, 0), ObjectSpawner.SP.objects[index].gameObject.name + "(Clone)");
		Input.keysDown.Add(KeyCode.F12);
		Scene.Run(1.5f);
		int score = Menu.SP.score;
		Input.click = ReturnButton;
		Scene.Run(0.1f);
		Assert.Equal(Menu.GameState.menu, Menu.SP.gameState);
		Assert.Equal(score, Menu.SP.Highscore);
		Assert.True(Drawn("[logo]") && Drawn("Highscore: " + score));
		foreach (var name in new[] { "GameOver", "coin", "brickwall", "RING" })
			Assert.Null(GameObject.Find(name + "(Clone)"));
	}

	[Fact]
	public void WorldMovesAndClearsObjectsAndTiltModeSpawnsNoBullets() {
		Scene.Run(7);
		// Clouds spawn while the game is still in the menu; Count renames them as it counts.
		Assert.Equal(3, Count("cloud(Clone)"));
		// With no remote the plane sinks below every obstacle.
		Fly(WiiButton);
		var first = Spawned();
		first.name = "first";
		Scene.Run(8);
		// From the spawner's x of 25, the upper bound 25 - 8 * 3.6 = -3.8 needs a drift of at
		// least 3.6 units a second over these 8 s.
		Assert.InRange(first.transform.position.x, -25, 25 - 8 * 3.6f);
		Assert.NotNull(GameObject.Find("first"));
		Scene.Run(7);
		Assert.Null(GameObject.Find("first"));
		for (int frame = 0; frame < 6000; frame++) {
			Engine.Frame();
			Assert.Null(GameObject.Find("bullets(Clone)"));
		}
	}

	[Fact]
	public void RemotePointsAndAnswersItsButtons() {
		Scene.Run(2);
		Assert.Equal(new Vector2(), Menu.SP.Wii_Screenpos);

		Remote("1 1 0 0 1 0");
		Scene.Build();
		Scene.Run(2);
		Assert.True(Drawn("[on] at 637,701"));
		Assert.InRange(Menu.SP.Wii_Screenpos.x, 1000, 1024);
		Assert.InRange(Menu.SP.Wii_Screenpos.y, 0, 20);
		Assert.True(UniWiiCheck.SP.wiiButton_Up() && !UniWiiCheck.SP.wiiButton_Down());
		Remote("1 1 0 0 0 1");
		Scene.Run(0.2f);
		Assert.True(!UniWiiCheck.SP.wiiButton_Up() && UniWiiCheck.SP.wiiButton_Down());
	}
}
