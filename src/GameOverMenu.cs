/*
 * Shows or hides the game-over canvas each frame from isDead, which CollideLaser sets, and reloads
 * the main menu or the current level by scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverMenu : MonoBehaviour {

	public string mainMenu;
	public string currentLevel;
	public bool isDead;
	public GameObject gameOverCanvas;

	// Use this for initialization
	void Start () {
		isDead = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (isDead) {
			gameOverCanvas.SetActive (true);
		}else{
			gameOverCanvas.SetActive(false);
		}	
	}

	public void MainMenu() {
		Application.LoadLevel (mainMenu);		
	}

	public void Load() {
		Application.LoadLevel (currentLevel);
	}
}
