/*
 * Loads a scene asynchronously while spinning a child indicator image, and holds activation until
 * progress reaches 0.9 and a further openSceneAfterDone seconds pass. StartLoadScene enables the
 * behaviour. Update then raises onSceneLoading each frame below 0.9, and onSceneLoaded once
 * activation is allowed, after which the behaviour disables itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class AnimationSceneLoader : MonoBehaviour {
	public float openSceneAfterDone=0;
	public delegate void OnSceneLoaded(AnimationSceneLoader loader,string sceneName);
	public event OnSceneLoaded onSceneLoaded;
	public delegate void OnSceneLoading(AnimationSceneLoader loader,string sceneName,float progress);
	public event OnSceneLoading onSceneLoading;
	Image indicator;
	AsyncOperation loadingProc;
	string sceneName;
	float openSceneTimer;
	void Awake() {
		// Needs a direct child named Indicator that carries an Image.
		indicator = transform.Find ("Indicator").GetComponent<Image> ();
		indicator.gameObject.SetActive (false);
		enabled = false;
	}
	public void StartLoadScene(string sceneName) {
		this.sceneName = sceneName;
		loadingProc = SceneManager.LoadSceneAsync (sceneName);
		// While activation is held, Unity stops reported progress at 0.9, which is why Update
		// tests for that value.
		loadingProc.allowSceneActivation = false;
		indicator.gameObject.SetActive (true);
		openSceneTimer = 0;
		enabled = true;
	}
	void Update () {
		if (loadingProc != null) {
				indicator.transform.Rotate (Vector3.forward * -10);
				if (loadingProc.progress >= 0.9f) {
					openSceneTimer += Time.deltaTime;
					if (openSceneTimer >= openSceneAfterDone) {
						loadingProc.allowSceneActivation = true;
						loadingProc = null;
						if (onSceneLoaded != null) {
							onSceneLoaded (this, sceneName);
						}
						enabled = false;
					}
				} else {
					if (onSceneLoading != null) {
						onSceneLoading (this, sceneName, loadingProc.progress);
					}
				}
		} else {
			enabled = false;
			indicator.gameObject.SetActive (false);
		}
	}
}
