/*
 * Destroys every object entering this trigger, with no tag check.
 */
using UnityEngine;

public class Killer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		Destroy (other.gameObject);
	}
}
