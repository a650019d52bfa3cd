/*
 * Loads the named scene synchronously in the chosen mode; LoadScene is virtual.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ClickOnLoadScene : MonoBehaviour {
	public string scene;
	public LoadSceneMode mode;
	public virtual void LoadScene() {
		SceneManager.LoadScene (scene, mode);
	}
}
