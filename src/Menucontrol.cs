/*
 * Loads a scene by the given name or quits; QuitGame ignores its string argument.
 */
using UnityEngine;

public class Menucontrol : MonoBehaviour {

	public void LoadScene(string sceneName)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}

	public void QuitGame(string quitGame)
	{
		Debug.Log("Game Exited");
		Application.Quit();
	}
}
