/*
 * Plays the levels as Scenes builds them, frame by frame through Host, and checks the track,
 * questions, scores, swipes, contacts, speed, pause and buttons. All tests share Host's static
 * scene and clock, so they run one at a time. Each test starts with Load, which resets the time
 * scale, the quit flag, the random seed and the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the stand-in's static scene.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>What the game does, played on the scenes as the start builds them.</summary>
public class GameTests {
	static readonly string[] tiles = { "Floor(Clone)", "Pipe(Clone)", "Hydrant(Clone)", "Fence(Clone)" };

	/// <summary>
	/// Host.clock is never reset, so times are measured from the clock at the last Load.
	/// </summary>
	static double start;

	static void Load (string scene) {
		start = Host.clock;
		// A new empty folder gives each test a fresh database copy and fresh saved scores. Reload
		// keeps the folder, so scores persist across scenes.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Time.timeScale = 1f;
		Host.quit = false;
		// Seed 7 makes the tile and background draws repeat from run to run.
		UnityEngine.Random.InitState (7);
		Scenes.Register ();
		SceneManager.LoadScene (scene);
		Host.Frame ();
	}

	static void Reload (string scene) {
		SceneManager.LoadScene (scene);
		Host.Frame ();
	}

	static string Text (string name) {
		GameObject obj = GameObject.Find (name);
		return obj.GetComponent<Text> ()?.text ?? obj.GetComponent<TextMesh> ().text;
	}

	static int Count (string name) => Host.scene.Count (g => g.name == name && g.activeInHierarchy);

	static void Until (Func<bool> done) {
		for (int k = 0; k < 10000 && !done (); k++) {
			Host.Frame ();
		}
		Assert.True (done ());
	}

	static void Swipe (float dx, float dy) {
		Scenes.Swipe (dx, dy);
		// Two frames are needed because the host gives one queued touch a frame, Began then Ended.
		Host.Frame ();
		Host.Frame ();
	}

	static void Escape () {
		// Host clears the keys once a frame copies them, so Escape is down only in the first of
		// the two frames.
		Host.keys.Add (KeyCode.Escape);
		Host.Frame ();
		Host.Frame ();
	}

	static bool GameOverShown () => GameObject.Find ("GameOver").GetComponent<GameOverMenu> ().gameOverCanvas.activeSelf;

	[Fact]
	public void LevelSelectShowsBothSavedHighScoresFromTheCopyThatItKeeps () {
		Load ("selectlevel");
		Assert.Equal (("0", "0"), (Text ("Score"), Text ("Score2")));
		using (var db = new Mono.Data.SqliteClient.SqliteConnection ("URI=file:" + Application.persistentDataPath + "/mtk.db")) {
			db.Open ();
			var command = db.CreateCommand ();
			// This gives the Level 1 and 2 rows scores of 7 and 8, which the reloaded screen must
			// show.
			command.CommandText = "UPDATE hiscore SET Score = Level + 6";
			command.ExecuteNonQuery ();
		}
		Reload ("selectlevel");
		Assert.Equal (("7", "8"), (Text ("Score"), Text ("Score2")));
	}

	[Theory]
	[InlineData ("gameplay", "7 + 5 = ?")]
	[InlineData ("level2english", "Past tense of go?")]
	public void QuestionsOfTheLevelsTableComeEveryTimerOncePerRoundWithTheWrongDoorOff (string level, string known) {
		Load (level);
		// The two levels use different database classes, so the first MonoBehaviour is read
		// dynamically by field name.
		dynamic db = GameObject.Find ("DatabaseManager").GetComponent<MonoBehaviour> ();
		List<string> soal = db.soal;
		Assert.Contains (known, soal);
		var asked = new List<string> ();
		double last = start + 0.02;
		for (int k = 0; k < 3 * soal.Count; k++) {
			int gates = Count ("Question(Clone)");
			Until (() => Count ("Question(Clone)") > gates);
			Assert.InRange (Host.clock - last, 9.99, 10.1);
			last = Host.clock;
			int row = soal.IndexOf (Text ("QuestionBox"));
			Assert.Equal (db.jawaban1 [row], Text ("AnswerBox1"));
			Assert.Equal (db.jawaban2 [row], Text ("AnswerBox2"));
			bool first = db.kunci [row] == "01";
			Assert.Equal ((first, !first), (GameObject.Find ("Door1").GetComponent<BoxCollider2D> ().enabled, GameObject.Find ("Door2").GetComponent<BoxCollider2D> ().enabled));
			asked.Add (soal [row]);
		}
		Assert.All (asked.Chunk (soal.Count), round => Assert.Equal (soal.Count, round.Distinct ().Count ()));
	}

	[Theory]
	[InlineData ("gameplay")]
	[InlineData ("level2english")]
	public void TrackLaysStartingFloorThenNeverTwoObstaclesInARowAndOnlyFloorWhileAQuestionComes (string level) {
		Load (level);
		// This counts the 13 opening floors plus the first MakeTile's floor, and the 2 opening
		// backgrounds plus the first MakeBG.
		Assert.Equal (13 + 1, Count ("Floor(Clone)"));
		Assert.Equal (2 + 1, Host.scene.Count (g => g.name.StartsWith ("BG") && g.activeInHierarchy));
		var spawned = new List<(double time, string name)> ();
		for (int k = 0; k < 6000 && Host.clock - start < 60; k++) {
			int seen = Host.scene.Count;
			Host.Frame ();
			// Creation appends to the scene list, so new objects are those past its old length,
			// and each is stamped with that frame's clock.
			spawned.AddRange (Host.scene.Skip (seen).Where (g => tiles.Contains (g.name)).Select (g => (Host.clock, g.name)));
		}
		var obstacles = spawned.Select (s => s.name != "Floor(Clone)").ToList ();
		Assert.Contains (true, obstacles);
		Assert.DoesNotContain (true, obstacles.Zip (obstacles.Skip (1), (a, b) => a && b));
		// Spawns 0.1 to 2.9 s into each 10 s cycle fall in the 3 s floor-only window, with margins
		// for frame timing.
		Assert.All (spawned.Where (s => (s.time - start - 0.02) % 10 is > 0.1 and < 2.9), s => Assert.Equal ("Floor(Clone)", s.name));
		// This counts the 3 backgrounds from the start plus one about every 5.26 s.
		Assert.InRange (Host.scene.Count (g => g.name.StartsWith ("BG") && g.activeInHierarchy), 13, 14);
	}

	[Theory]
	[InlineData ("gameplay", "Score", "Score2")]
	[InlineData ("level2english", "Score2", "Score")]
	public void ScoreRisesAndDeathSavesTheLargerHighScoreOfTheLevel (string level, string box, string other) {
		Load (level);
		Host.Run (3f);
		string first = Text ("Score");
		Assert.Equal ("6", first);
		Scenes.Trigger ("Laser", "OnTriggerEnter2D");
		Host.Frame ();
		Assert.Equal (first, Text ("HiScore"));
		Reload (level);
		Host.Run (1f);
		Scenes.Trigger ("Laser", "OnTriggerEnter2D");
		Host.Frame ();
		// The second run scored less, so the first score stays, and the other level's box stays 0.
		Reload ("selectlevel");
		Assert.Equal ((first, "0"), (Text (box), Text (other)));
		Reload (level);
		Host.Run (5f);
		Scenes.Trigger ("Laser", "OnTriggerEnter2D");
		Host.Frame ();
		Reload ("selectlevel");
		Assert.Equal ("10", Text (box));
	}

	[Fact]
	public void SwipeUpJumpsDownSlidesOthersDoNothingAndTheAnimationEventsRestore () {
		Load ("gameplay");
		GameObject player = GameObject.Find ("Player");
		Animator anim = player.GetComponent<Animator> ();
		Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
		CapsuleCollider2D box = player.GetComponent<CapsuleCollider2D> ();
		// A horizontal swipe and a short upward one change nothing. A swipe of 300 up jumps with
		// velocity 10, and 300 down slides with a 1x1 horizontal collider.
		Swipe (300f, 0f);
		Swipe (0f, 100f);
		Assert.Equal ((false, false, 0f), (anim.GetBool ("Jump"), anim.GetBool ("Slide"), body.velocity.y));
		Swipe (0f, 300f);
		Assert.Equal ((true, false, 10f), (anim.GetBool ("Jump"), anim.GetBool ("Slide"), body.velocity.y));
		Swipe (0f, -300f);
		Assert.Equal ((false, true, 0f), (anim.GetBool ("Jump"), anim.GetBool ("Slide"), body.velocity.y));
		Assert.Equal ((1f, 1f, CapsuleDirection2D.Horizontal), (box.size.x, box.size.y, box.direction));
		// ResPos and Run are animation events, sent by hand here.
		player.SendMessage ("ResPos");
		Assert.Equal ((false, 2f, 1f), (anim.GetBool ("Slide"), body.velocity.y, box.size.y));
		player.SendMessage ("Run");
		Assert.Equal ((2f, CapsuleDirection2D.Vertical), (box.size.y, box.direction));
	}

	[Fact]
	public void ThePlayerEnteringAnObstacleEndsTheRunAndAnythingElsePasses () {
		Load ("gameplay");
		Until (() => Host.scene.Any (g => tiles.Skip (1).Contains (g.name)));
		string obstacle = Host.scene.First (g => tiles.Skip (1).Contains (g.name)).name;
		// A floor tile entering the obstacle leaves the run going. The Player entering it shows
		// the game over canvas and removes the Player.
		Scenes.Trigger (obstacle, "OnTriggerEnter2D", "Floor(Clone)");
		Host.Frame ();
		Assert.False (GameOverShown ());
		Scenes.Trigger (obstacle, "OnTriggerEnter2D");
		Host.Frame ();
		Assert.True (GameOverShown ());
		Assert.Null (GameObject.Find ("Player"));
	}

	[Fact]
	public void KillerAndTileKillerRemoveWhateverEntersThem () {
		Load ("gameplay");
		int floors = Count ("Floor(Clone)");
		int backgrounds = Count ("BG1(Clone)");
		Scenes.Trigger ("Killer", "OnTriggerEnter2D", "Floor(Clone)");
		Scenes.Trigger ("TileKiller", "OnTriggerEnter2D", "BG1(Clone)");
		Scenes.Trigger ("Killer", "OnTriggerEnter2D");
		Assert.Equal ((floors - 1, backgrounds - 1, null), (Count ("Floor(Clone)"), Count ("BG1(Clone)"), GameObject.Find ("Player")));
	}

	[Fact]
	public void ObjectsMoveLeftAtTheSpeedOfTheirKindAndTag () {
		Load ("gameplay");
		Generator gen = GameObject.Find ("Generator").GetComponent<Generator> ();
		var moving = new[] { GameObject.Find ("Stone"), GameObject.Find ("Floor(Clone)"), GameObject.Find ("BG1(Clone)"),
			UnityEngine.Object.Instantiate (gen.BG2, new Vector3 (), Quaternion.identity),
			UnityEngine.Object.Instantiate (gen.BG3, new Vector3 (), Quaternion.identity),
			UnityEngine.Object.Instantiate (gen.pipe, new Vector3 (), Quaternion.identity) };
		float[] before = moving.Select (g => g.transform.position.x).ToArray ();
		Host.Run (1f);
		// Rounding to 3 places absorbs float error over 50 frames. In 1 s the stone, floor and
		// pipe move 2, and the three backgrounds move 0.02, 0.01 and 0.35.
		float[] moved = moving.Select ((g, k) => (float)Math.Round (g.transform.position.x - before [k], 3)).ToArray ();
		Assert.Equal (new[] { -2f, -2f, -0.02f, -0.01f, -0.35f, -2f }, moved);
	}

	[Fact]
	public void SpeedRisesEveryDelayPastTheMaximumAndTheSlowZoneHoldsOneThenResumes () {
		Load ("gameplay");
		Until (() => Time.timeScale > 1f);
		Assert.Equal (1.25f, Time.timeScale);
		Scenes.Trigger ("SlowZone", "OnTriggerEnter2D");
		Host.Run (20f);
		// Staying in the slow zone holds the scale at 1, and leaving resumes at 1.5. After 60 s
		// more the scale reaches 2.25, past maxTime 2.
		Scenes.Trigger ("SlowZone", "OnTriggerStay2D");
		Assert.Equal (1f, Time.timeScale);
		Scenes.Trigger ("SlowZone", "OnTriggerExit2D");
		Assert.Equal (1.5f, Time.timeScale);
		Host.Run (60f);
		Assert.Equal (2.25f, Time.timeScale);
	}

	[Fact]
	public void EscapePausesAndResumesAtOne () {
		Load ("level2english");
		Escape ();
		Assert.Equal ((true, 0f), (GameObject.Find ("PauseMenu").GetComponent<PauseMenu> ().pauseMenuCanvas.activeSelf, Time.timeScale));
		string score = Text ("Score");
		// With timeScale 0, each frame's deltaTime and clock step are 0, so the score and every
		// coroutine stand still.
		Host.Run (2f);
		Assert.Equal (score, Text ("Score"));
		Escape ();
		Assert.Equal ((false, 1f), (GameObject.Find ("PauseMenu").GetComponent<PauseMenu> ().pauseMenuCanvas.activeSelf, Time.timeScale));
		Host.Run (1f);
		Assert.NotEqual (score, Text ("Score"));
		GameObject.Find ("PauseMenu").SendMessage ("LoadScene", "mainmenu");
		Assert.Equal ("mainmenu", Host.sceneName);
	}

	[Fact]
	public void EveryButtonLoadsItsSceneOrQuitsAndAnUnknownNameLoadsNothing () {
		Load ("mainmenu");
		// Each entry is an object, a method, an argument and the scene expected afterwards.
		// nosuchscene is not registered, so LoadScene prints an error and mainmenu stays loaded.
		var clicks = new[] {
			("MenuManager", "LoadScene", null, "selectlevel"), ("LevelManager", "LoadScene", null, "gameplay"),
			("GameOver", "Load", null, "gameplay"), ("GameOver", "MainMenu", null, "mainmenu"),
			("MenuControl", "LoadScene", "nosuchscene", "mainmenu"), ("MenuControl", "LoadScene", "selectlevel", "selectlevel"),
			("LevelManager", "LoadScene2", null, "level2english"), ("GameOver", "Load", null, "level2english") };
		foreach ((string name, string method, string arg, string scene) in clicks) {
			GameObject.Find (name).SendMessage (method, arg);
			Assert.Equal (scene, Host.sceneName);
		}
		// The last click loaded level2english, the only level with a PauseMenu.
		Assert.NotNull (GameObject.Find ("PauseMenu"));
		foreach ((string scene, string name, string method) in new[] { ("mainmenu", "MenuManager", "exitGame"), ("mainmenu", "MenuControl", "QuitGame"), ("selectlevel", "LevelManager", "exitGame") }) {
			Reload (scene);
			Host.quit = false;
			GameObject.Find (name).SendMessage (method);
			Assert.True (Host.quit);
		}
	}
}
