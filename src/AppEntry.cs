/*
 * Drives a loading screen: it instantiates the game-entry prefab, instantiates that prefab's
 * preload objects, then loads the main scene in the background while a slider shows progress.
 * Scene activation is held back until the bar reaches full, and the completed callback then tells
 * the delegate that the main scene has started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AppEntry:MonoBehaviour
{
	AsyncOperation prog;
	Slider progressSlider;
	float loaded = 0;
	public static bool StartByAppEntryScene{
		get{
			return startByAppEntryScene;
		}
	}
	[SerializeField]
	string gameEntryPrefabResourceName = "GameEntry";
	BTGameDelegate gameEntryDelegate;

	static bool startByAppEntryScene = false;

	void Awake()
	{
		// Read by BTGameDelegate.Start, which then leaves the scene-start message to this class.
		startByAppEntryScene = true;
		progressSlider = GetComponentInChildren<Slider> ();
		progressSlider.value = 0;

		var gameEntryObjResource = Resources.Load<GameObject> (gameEntryPrefabResourceName);
		var gameEntryObj = Object.Instantiate (gameEntryObjResource);

		gameEntryDelegate = gameEntryObj.GetComponent<BTGameDelegate> ();
		gameEntryDelegate.gameObject.name = "Game";
	}

	void StartNetworkTest()
	{
		new Ping ("8.8.8.8");
		new WWW ("http://www.google.com");
		new WWW ("http://www.baidu.com");
	}

	void Start()
	{
		LoadPreloadPrefabs ();
		LoadMainGameScene ();
	}

	void LoadMainGameScene()
	{
		prog = SceneManager.LoadSceneAsync (gameEntryDelegate.GetMainGameStartSceneName ());
		// With activation held, the reported progress stops at 0.9 until Update releases it.
		prog.allowSceneActivation = false;
		prog.completed += x => {
			gameEntryDelegate.SendMessage("MainGameSceneStarted");
		};
	}

	void Update ()
	{
		if (prog != null) {
			if (prog.progress < 0.9f) {
				loaded = prog.progress;
			} else {
				if (loaded < 1f) {
					// Fills the last tenth at 0.3 per second, so going from 0.9 to 1 takes about a
					// third of a second.
					loaded += 0.1f * Time.deltaTime * 3;	
				} else {
					prog.allowSceneActivation = true;
					enabled = false;
				}
			}
			SetProgress();
		}
	}

	void LoadPreloadPrefabs()
	{
		var preloadingObjects = gameEntryDelegate.GetPreInstantiateObjects ();
		foreach (var obj in preloadingObjects) {
			Instantiate (obj);
		}
	}

	void SetProgress ()
	{
		if (progressSlider!= null) {
			// Moves 60% of the remaining gap each frame: heading from 0 toward 0.45 it shows 0.27,
			// then 0.378.
			progressSlider.value = Mathf.Lerp(progressSlider.value, loaded, 0.6f);
		}
	}
}
