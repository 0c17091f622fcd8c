/*
 * Button handlers that load the selectlevel scene or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameManager : MonoBehaviour {

	public void LoadScene () {
		SceneManager.LoadScene ("selectlevel");
	}

	public void exitGame () {
		Application.Quit();
	}
}
