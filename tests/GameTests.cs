using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	public GameTests () {
		PlayerPrefs.DeleteAll();
		// Seed 1 makes cat spawns and destinations repeat on every run.
		Random.seed = 1;
		Program.Boot();
	}

	static string Run (params string[] commands) {
		string screen = null;
		foreach (var command in commands) screen = Program.Run(command);
		return screen;
	}
	static GameObject[] Cats () => Engine.scene.Where(g => g.GetComponent<Cat>() != null).ToArray();
	static Vector3 Mower () => GameObject.Find("Player").transform.position;
	static TileMap Map () => GameObject.Find("TileMap").GetComponent<TileMap>();

	static void StartGame () {
		// The engine-start clip is 66150 samples at 44100 Hz, 1.5 s, so the lawn has loaded within
		// the 1.6 s wait.
		Assert.StartsWith("GameScene", Run("type Ann", "click Start", "wait 1.6"));
	}

	// Cats stand still in a corner, out of the mower's way.
	static void ParkCats () {
		foreach (var cat in Cats()) {
			cat.transform.position = new Vector3(-40f, -3f);
			cat.GetComponent<Cat>().setSpeed(0f);
		}
	}

	// A cat stands still two units ahead of the mower.
	static GameObject CatAhead () {
		var cat = Cats()[0];
		cat.transform.position = Mower() + new Vector3(2f, 0f);
		cat.GetComponent<Cat>().setSpeed(0f);
		return cat;
	}

	[Fact]
	public void MenuShowsSavedNameAndEnablesStartFromTwoTrimmedCharacters () {
		PlayerPrefs.SetString("playerName", "Tom");
		Program.Boot();
		Assert.Equal("MainMenu | LabelName \"Tom\" | Start enabled", Run("wait 0"));
		// The typed text is " a "; trimmed it is one character, too few, so Start stays disabled
		// and clicking it changes nothing.
		Assert.Contains("Start disabled", Run("type  a "));
		Assert.Contains("Start disabled", Run("click Start", "wait 2"));
		Assert.Contains("Start enabled", Run("type ab"));
	}

	[Fact]
	public void StartSavesTheNameAndLoadsTheLawnOnceTheEngineHasStarted () {
		Run("type Ann", "click Start");
		Assert.Equal("Ann", PlayerPrefs.GetString("playerName", ""));
		Assert.Equal(Program.engineStart, GameObject.Find("SoundObject").GetComponent<AudioSource>().played);
		// The click frame plus 1.4 s is 1.42 s, short of the 1.5 s clip; 0.1 s more passes it.
		Assert.StartsWith("MainMenu", Run("wait 1.4"));
		Assert.StartsWith("GameScene", Run("wait 0.1"));
	}

	[Fact]
	public void LawnHasItsMeshAndANewCatEveryTenSeconds () {
		StartGame();
		var mesh = GameObject.Find("TileMap").GetComponent<MeshFilter>().mesh;
		// A 45 by 25 vertex grid makes 44 by 24 quads, each two triangles of three indices.
		Assert.Equal(45 * 25, mesh.vertices.Length);
		Assert.Equal(44 * 24 * 6, mesh.triangles.Length);
		Assert.Single(Cats());
		// The turns keep the mower off the east edge, about 20 units away or 4 s at 5 units a
		// second; these waits add up to 9.54 s with one cat, and 0.5 s more brings the second.
		Run("wait 3", "key LeftArrow", "wait 5", "key RightArrow", "wait 1.5");
		Assert.Single(Cats());
		Run("wait 0.5");
		Assert.Equal(2, Cats().Length);
	}

	[Fact]
	public void MowerDrivesEastAndTurnsOnArrowsAndSwipes () {
		StartGame();
		ParkCats();
		float x = Mower().x;
		Assert.Contains(" right |", Run("wait 1"));
		Assert.Equal(x + 5f, Mower().x, 0.01f);
		Assert.Contains(" up |", Run("key UpArrow"));
		float y = Mower().y;
		Run("wait 0.4");
		Assert.Equal(y + 2f, Mower().y, 0.01f);
		// Swipes turn toward their larger axis: -200,10 goes left, 10,-200 down; 20,0 is under the
		// 50-pixel minSwipeDist and keeps heading down.
		Assert.Contains(" left |", Run("swipe -200 10"));
		Assert.Contains(" down |", Run("swipe 10 -200"));
		Assert.Contains(" down |", Run("swipe 20 0"));
	}

	[Fact]
	public void SpacePausesAndSpaceAgainResumes () {
		StartGame();
		ParkCats();
		var music = GameObject.Find("TileMap").GetComponent<AudioSource>();
		Assert.EndsWith("PAUSED", Run("key Space"));
		float x = Mower().x;
		Assert.Contains(" right |", Run("wait 1", "swipe 0 200"));
		Assert.Equal(x, Mower().x);
		Assert.Equal(0f, music.pitch);
		Assert.DoesNotContain("PAUSED", Run("key Space", "wait 1"));
		Assert.Equal(x + 5f, Mower().x, 0.1f);
		Assert.Equal(1f, music.pitch);
	}

	[Fact]
	public void CatRunOverCountsBleedsSlowsThenGoesAndAnotherSpawns () {
		StartGame();
		var cat = CatAhead();
		var emitter = GameObject.Find("CatSpitter").GetComponent<Renderer>();
		// One-unit boxes meet when their centres are under one unit apart, so at 5 units a second
		// the 2-unit gap closes enough after 0.2 s.
		Assert.Contains("DebugLabel \"Cats 1\"", Run("wait 0.3"));
		Assert.Equal(Program.blood, emitter.material);
		float x = Mower().x;
		Run("wait 0");
		// One frame at 80% speed: 5 × 0.8 × 0.02 = 0.08 units.
		Assert.Equal(x + 5f * 0.8f * Program.frame, Mower().x, 0.001f);
		while (emitter.material == Program.blood) Run("wait 0");
		Assert.Equal("Untagged", cat.tag);
		Run("wait 1.9");
		Assert.Contains(cat, Engine.scene);
		Run("wait 0.2");
		Assert.DoesNotContain(cat, Engine.scene);
		Assert.Single(Cats());
	}

	[Fact]
	public void CatWalksToItsDestinationThenToAnotherOnTheLawn () {
		StartGame();
		var cat = Cats()[0];
		cat.transform.position = new Vector3(-30f, -5f);
		cat.GetComponent<Cat>().setSpeed(2f);
		cat.GetComponent<Cat>().setDest(new Vector2(-27f, -5f));
		Run("wait 1");
		// Speed 2 from x -30 toward -27: 1 s reaches -28, and 1.5 s reaches -27 within a frame's
		// 0.04 units.
		Assert.Equal(-28f, cat.transform.position.x, 0.01f);
		Run("wait 0.5");
		Assert.Equal(-27f, cat.transform.position.x, 0.05f);
		Run("wait 1");
		Vector2 walked = cat.transform.position - new Vector3(-27f, -5f);
		Assert.InRange(walked.magnitude, 0.01f, 2.05f);
		Assert.InRange(cat.transform.position.x, -42f, -2f);
		Assert.InRange(cat.transform.position.y, -21f, -2f);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(5)]
	public void FinishStopsTheMowerKeepsTheBestScoreAndLoadsDied (int best) {
		PlayerPrefs.SetInt("BestScore", best);
		StartGame();
		CatAhead();
		while (!Map().playerStoped) Run("wait 0");
		// The east Finish box spans x -1..0, so the one-unit mower box touches it once x passes
		// -1.5.
		Assert.True(Mower().x > -2f);
		var sound = GameObject.Find("SoundObject").GetComponent<AudioSource>();
		Assert.Equal(Program.engineStop, sound.played);
		Assert.Equal(0f, GameObject.Find("TileMap").GetComponent<AudioSource>().pitch);
		int kills = Map().catsKilled;
		Assert.InRange(kills, 1, 4);
		Assert.Equal(kills, GameObject.Find("Database").GetComponent<Database>().catsKilled);
		Assert.Equal(System.Math.Max(best, kills), PlayerPrefs.GetInt("BestScore", 0));
		var emitter = GameObject.Find("CatSpitter").GetComponent<ParticleSystem>();
		float x = Mower().x;
		// Matching the 88200-sample, 2 s stop clip: the emitter still plays at 1.1 s, has stopped
		// by 1.9 s, and Died has loaded by 2.1 s, the mower staying put.
		Assert.StartsWith("GameScene", Run("wait 1.1"));
		Assert.True(emitter.isPlaying);
		Assert.StartsWith("GameScene", Run("wait 0.8"));
		Assert.False(emitter.isPlaying);
		Assert.Equal(x, Mower().x);
		Assert.StartsWith("Died | Restart enabled | Back enabled", Run("wait 0.2"));
	}

	[Fact]
	public void DiedRestartsTheGameOrGoesBackToTheMenu () {
		// LoadLevel only queues the level; the frame that wait 0 runs loads it.
		Application.LoadLevel("Died");
		Run("wait 0", "click Restart");
		Assert.Equal(Program.engineStart, GameObject.Find("SoundObject").GetComponent<AudioSource>().played);
		Assert.StartsWith("Died", Run("wait 1.4"));
		Assert.StartsWith("GameScene", Run("wait 0.1"));
		Application.LoadLevel("Died");
		Assert.StartsWith("MainMenu", Run("wait 0", "click Back"));
	}
}
