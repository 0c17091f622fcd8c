// The start: the host's part and no more. It builds the scenes, loads the main menu and plays
// the commands of standard input, one a line, printing the state after each (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register ();
SceneManager.LoadScene ("mainmenu");
Host.Frame ();
Console.WriteLine (Scenes.State ());
string line;
while (!Host.quit && (line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) {
		continue;
	}
	try {
		switch (words [0]) {
		case "wait":
			Host.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			break;
		case "swipe":
			Scenes.Swipe (float.Parse (words [1], CultureInfo.InvariantCulture), float.Parse (words [2], CultureInfo.InvariantCulture));
			Host.Frame ();
			break;
		case "key":
			Host.keys.Add (Enum.Parse<KeyCode> (words [1]));
			Host.Frame ();
			break;
		case "click":
			GameObject.Find (words [1]).SendMessage (words [2], words.Length > 3 ? words [3] : null);
			break;
		case "hit":
		case "stay":
		case "leave":
			string message = words [0] == "hit" ? "OnTriggerEnter2D" : words [0] == "stay" ? "OnTriggerStay2D" : "OnTriggerExit2D";
			Scenes.Trigger (words [1], message, words.Length > 2 ? words [2] : null);
			break;
		default:
			Console.WriteLine ("unknown command: " + words [0]);
			continue;
		}
		// Each command but wait is followed by one frame, so that its effect shows.
		if (words [0] != "wait") {
			Host.Frame ();
		}
	} catch (Exception e) {
		Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
	}
	Console.WriteLine (Scenes.State ());
}
