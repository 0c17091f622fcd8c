/*
 * Builds the game's scenes for the host. Register maps each scene name to a builder.
 * SceneManager.LoadScene clears the old scene and runs that builder, so every object made inside
 * it joins the new scene. Level builds both quiz levels from one method, varying the generator,
 * database, score manager and pause or time objects. Swipe and Trigger turn host commands into
 * touch and contact messages, and State prints one line of what the loaded scene holds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's four scenes as the host builds them: the objects, names, tags, components and
/// inspector values that the scripts look up, and the prefabs that the generators spawn.
/// </summary>
public static class Scenes {
	public static void Register () {
		Host.scenes ["mainmenu"] = () => {
			new GameObject ("MenuManager").AddComponent<InGameManager> ();
			new GameObject ("MenuControl").AddComponent<Menucontrol> ();
		};
		Host.scenes ["selectlevel"] = () => {
			new GameObject ("LevelManager").AddComponent<InGameManager2> ();
			new GameObject ("DatabaseManager").AddComponent<DatabaseManager> ();
			new GameObject ("Score").AddComponent<Text> ();
			new GameObject ("Score2").AddComponent<Text> ();
		};
		Host.scenes ["gameplay"] = () => Level (false);
		Host.scenes ["level2english"] = () => Level (true);
	}

	static void Level (bool english) {
		GameObject db = new GameObject ("DatabaseManager");
		GameObject generator = new GameObject ("Generator");
		// Generator and Generator2 are separate classes, so gen is dynamic and each field below is
		// bound by name at run time. A name missing from either class throws only when that level
		// is built.
		dynamic gen = english ? generator.AddComponent<Generator2> () : generator.AddComponent<Generator> ();
		if (english) {
			db.AddComponent<DatabaseManager3> ();
			new GameObject ("ScoreManager").AddComponent<ScoreManager2> ();
		} else {
			db.AddComponent<DatabaseManager2> ();
			new GameObject ("ScoreManager").AddComponent<ScoreManager> ();
		}
		// A tile length of 2 with a start x of -8 lets MakeStartTile lay 13 floors. The
		// generator's Start turns the three 10 percent chances into cumulative thresholds.
		gen.panjangTile = 2f;
		gen.panjangBackground = 10f;
		gen.x = -8f;
		gen.y = -3f;
		gen.pipePercentage = 10;
		gen.hydrantPercentage = 10;
		gen.fencePercentage = 10;
		gen.questionTimer = 10f;
		gen.offset = 3f;
		// Each spawnable is an inactive prefab, so only its Instantiate clones count as active.
		// The component added here is copied into every clone.
		gen.floor = Prefab ("Floor", "Untagged").AddComponent<TileMove> ().gameObject;
		gen.pipe = Obstacle ("Pipe");
		gen.hydrant = Obstacle ("Hydrant");
		gen.fence = Obstacle ("Fence");
		gen.BG1 = Prefab ("BG1", "Far").AddComponent<MoveObject> ().gameObject;
		gen.BG2 = Prefab ("BG2", "Faraway").AddComponent<MoveObject> ().gameObject;
		gen.BG3 = Prefab ("BG3", "Near").AddComponent<MoveObject> ().gameObject;
		GameObject question = Prefab ("Question", "Untagged");
		question.AddComponent<MoveObject> ();
		// Children of the inactive Question prefab are inactive in hierarchy, so GameObject.Find
		// skips them and reaches only a spawned clone's boxes and doors. Doors carry the colliders
		// that a wrong answer turns off, and the boxes carry the text.
		foreach (string name in new[] { "QuestionBox", "AnswerBox1", "AnswerBox2", "Door1", "Door2" }) {
			GameObject child = new GameObject (name);
			child.transform.SetParent (question.transform);
			if (name.StartsWith ("Door")) {
				child.AddComponent<BoxCollider2D> ();
			} else {
				child.AddComponent<TextMesh> ();
			}
		}
		gen.Question = question;

		new GameObject ("Score").AddComponent<Text> ();
		new GameObject ("HiScore").AddComponent<Text> ();
		GameOverMenu gameOver = new GameObject ("GameOver").AddComponent<GameOverMenu> ();
		gameOver.mainMenu = "mainmenu";
		gameOver.currentLevel = english ? "level2english" : "gameplay";
		gameOver.gameOverCanvas = Canvas ("GameOverCanvas");
		if (english) {
			PauseMenu pause = new GameObject ("PauseMenu").AddComponent<PauseMenu> ();
			pause.mainMenu = "mainmenu";
			pause.pauseMenuCanvas = Canvas ("PauseCanvas");
		} else {
			TimeManager time = new GameObject ("TimeManager").AddComponent<TimeManager> ();
			time.TimeSpeed = 1f;
			time.maxTime = 2f;
			time.delayTime = 10;
			time.increment = 0.25f;
			new GameObject ("SlowZone").AddComponent<TimeSlower> ();
		}
		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.AddComponent<Animator> ();
		player.AddComponent<Rigidbody2D> ();
		// 1x2 is the standing shape, which the swipe test expects a slide to make 1x1 and the Run
		// event to restore.
		player.AddComponent<CapsuleCollider2D> ().size = new Vector2 (1f, 2f);
		player.AddComponent<CharControl> ();
		new GameObject ("Laser").AddComponent<CollideLaser> ();
		new GameObject ("Killer").AddComponent<Killer> ();
		new GameObject ("TileKiller").AddComponent<CollideTile> ();
		new GameObject ("Stone").AddComponent<StoneFall> ();
	}

	/// <summary>A prefab: an inactive object with a collider, so that it can touch the triggers.</summary>
	static GameObject Prefab (string name, string tag) {
		GameObject prefab = new GameObject (name) { tag = tag };
		prefab.SetActive (false);
		prefab.AddComponent<BoxCollider2D> ();
		return prefab;
	}

	static GameObject Obstacle (string name) {
		GameObject obstacle = Prefab (name, "Untagged");
		obstacle.AddComponent<MoveObject> ();
		obstacle.AddComponent<CollideLaser> ();
		return obstacle;
	}

	static GameObject Canvas (string name) {
		GameObject canvas = new GameObject (name);
		canvas.SetActive (false);
		return canvas;
	}

	/// <summary>One touch that begins at the screen's middle and ends dx, dy pixels away.</summary>
	public static void Swipe (float dx, float dy) {
		// Both coordinates start at half the screen height, which is 540 for a height of 1080, so
		// Swipe(0, 300) goes from (540, 540) to (540, 840). The host hands out one queued touch a
		// frame, so Began and Ended arrive on two successive frames.
		float middle = Screen.height / 2f;
		Host.touches.Enqueue (new Touch { position = new Vector2 (middle, middle), phase = TouchPhase.Began });
		Host.touches.Enqueue (new Touch { position = new Vector2 (middle + dx, middle + dy), phase = TouchPhase.Ended });
	}

	/// <summary>Who (the Player when null) enters, stays in or leaves the named object's trigger.</summary>
	public static void Trigger (string name, string message, string who = null) {
		// Find gives null for a name not active in the scene, and the chained call then throws,
		// which the command loop catches and prints. GetComponent takes the first Collider2D of
		// who, which is the capsule for the Player.
		GameObject.Find (name).SendMessage (message, GameObject.Find (who ?? "Player").GetComponent<Collider2D> ());
	}

	/// <summary>The scene, the time scale, the texts and doors, the canvases, the player and how many objects of each name.</summary>
	public static string State () {
		string line = Host.sceneName + " timeScale=" + Time.timeScale;
		// Inactive objects are left out, except canvases. GroupBy keeps each name in the order of
		// its first object in the scene list, and Last is that name's most recent object. A
		// repeated name prints as, for instance, Floor(Clone)*14.
		foreach (IGrouping<string, GameObject> objects in Host.scene.Where (g => g.activeInHierarchy || g.name.EndsWith ("Canvas")).GroupBy (g => g.name)) {
			GameObject newest = objects.Last ();
			if (objects.Key.EndsWith ("Canvas")) {
				line += " " + objects.Key + (newest.activeSelf ? "=shown" : "=hidden");
				continue;
			}
			line += " " + objects.Key + (objects.Count () > 1 ? "*" + objects.Count () : "");
			string text = newest.GetComponent<Text> ()?.text ?? newest.GetComponent<TextMesh> ()?.text;
			if (text != null) {
				line += "='" + text + "'";
			}
			if (objects.Key.StartsWith ("Door")) {
				line += newest.GetComponent<BoxCollider2D> ().enabled ? ":on" : ":off";
			}
		}
		CharControl player = GameObject.Find ("Player")?.GetComponent<CharControl> ();
		if (player != null) {
			Vector2 size = player.GetComponent<CapsuleCollider2D> ().size;
			line += " | Jump=" + player.anim.GetBool ("Jump") + " Slide=" + player.anim.GetBool ("Slide") + " size=" + size.x + "x" + size.y;
		}
		return line;
	}
}
