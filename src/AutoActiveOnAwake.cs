/*
 * On Awake, activates every listed object; a null array is skipped.
 */
using UnityEngine;

public class AutoActiveOnAwake : MonoBehaviour {
	public GameObject[] gameObjects;
	void Awake() {
		if (gameObjects != null) {
			foreach (var go in gameObjects) {
				go.SetActive (true);
			}
		}
	}
}
