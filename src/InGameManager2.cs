/*
 * Button handlers that load the gameplay scene or the level2english scene, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameManager2 : MonoBehaviour {

	public void LoadScene () {
		SceneManager.LoadScene ("gameplay");
	}
	public void LoadScene2 () {
		SceneManager.LoadScene ("level2english");
	}

	public void exitGame () {
		Application.Quit();
	}
}
