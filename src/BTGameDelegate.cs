/*
 * Persistent singleton that counts launches, tracks launch days in GameInfo and exposes lifecycle
 * hooks for subclasses. Awake increments LaunchTimes and calls OnGameWillLaunch, so on a first run
 * Start sees LaunchTimes of 1, then updates the day counters and calls OnGameDidLaunched.
 * OnMainGameSceneStarted is triggered either by AppEntry after its scene load or by Start itself
 * when AppEntry was not used.
 */
using System.Collections.Generic;
using UnityEngine;

public class BTGameDelegate:MonoBehaviour
{
	public static BTGameDelegate Instance {
		get;
		private set;
	}

	[SerializeField]
	private bool resetDataInEditorMode = true;
	[SerializeField]
	private string mainGameStartSceneName = "MainGame";
	[SerializeField]
	private string[] preloadResourcesPath;
	[SerializeField]
	private GameObject[] preloadObjects;
	private bool isOnMainGameSceneStartedCalled = false;

	public List<GameObject> GetPreInstantiateObjects(){
		var objects = new List<GameObject> ();
		// Resource paths that fail to load are logged and skipped; the inspector objects are
		// appended after them, with null slots logged by index and skipped.
		foreach (var path in preloadResourcesPath) {
			try{
				var obj = Resources.Load<GameObject>(path);
				if (obj != null) {
					objects.Add(obj);
				} else {
					Debug.LogWarningFormat ("Can't Not Load Resource Of Path:{0}", path);
				}
			}catch(System.Exception){
				Debug.LogWarningFormat ("Can't Not Load Resource Of Path:{0}", path);
			}
		}
		for (int i = 0; i < preloadObjects.Length; i++) {
			if (preloadObjects [i] != null) {
				objects.Add (preloadObjects [i]);
			} else {
				Debug.LogWarningFormat ("Preload Object[{0}] Is Null", i);
			}
		}
		return objects;
	}

	public string GetMainGameStartSceneName(){
		return this.mainGameStartSceneName;
	}

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
			GameInfo.LaunchTimes++;
			OnGameWillLaunch ();
			DontDestroyOnLoad (gameObject);
		} else {
			// A later copy destroys itself, so only the first instance counts launches and calls
			// the hooks.
			Destroy (gameObject);
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	void Start ()
	{
		if (Instance == this) {
			if (GameInfo.LaunchTimes == 1) {
				// Setting LastLaunchDateTime to now makes the day difference below zero, so a
				// first launch keeps both day counters at 1.
				GameInfo.FirstLaunchDateTime = System.DateTime.Now;
				GameInfo.LastLaunchDateTime = System.DateTime.Now;
				GameInfo.TotalLaunchedDays = 1;
				GameInfo.ContinuousLaunchedDays = 1;

				OnFirstLaunch ();
			}
			var diffDayCount = System.DateTime.Now.Date - GameInfo.LastLaunchDateTime.Date;
			// Day counters change on a new calendar day. Example: last launch Monday, now Tuesday
			// gives 1 day and both grow; Wednesday gives 2 days, so TotalLaunchedDays grows but
			// ContinuousLaunchedDays does not.
			if (diffDayCount >= System.TimeSpan.FromDays(1)) {
				GameInfo.TotalLaunchedDays++;
				if (diffDayCount < System.TimeSpan.FromDays (2)) {
					GameInfo.ContinuousLaunchedDays++;
				}
			}
			GameInfo.LastLaunchDateTime = System.DateTime.Now;
			OnGameDidLaunched ();
			if (!AppEntry.StartByAppEntryScene) {
				SendMessage ("MainGameSceneStarted");
			}
		}
	}

	void MainGameSceneStarted()
	{
		// Guards so the hook runs once even if the message is sent more than once.
		if (!isOnMainGameSceneStartedCalled) {
			isOnMainGameSceneStartedCalled = true;
			OnMainGameSceneStarted ();
		}
	}

	protected virtual void OnFirstLaunch ()
	{
	}

	protected virtual void OnGameDidLaunched ()
	{
	}

	protected virtual void OnGameWillLaunch ()
	{
	}

	protected virtual void OnMainGameSceneStarted ()
	{
	}
}
