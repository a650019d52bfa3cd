/*
 * Destroys its own GameObject as soon as it awakes.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour {
	void Awake() {
		GameObject.Destroy (this.gameObject);
	}
}
