/*
 * When a Player-tagged object enters this trigger, sets GameOver's isDead and destroys that
 * object.
 */
using UnityEngine;

public class CollideLaser : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") {
			Debug.Log ("collided");
			GameObject.Find ("GameOver").GetComponent<GameOverMenu> ().isDead = true;
			Destroy (other.gameObject);
		}
	}
}
