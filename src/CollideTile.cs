/*
 * Destroys any object that enters this trigger, whatever its tag.
 */
using UnityEngine;

public class CollideTile : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		Destroy (other.gameObject);
	}
}
