/*
 * Runs one round of a spline-based runner. PrepareGameSprites builds the road, then after delays
 * loads the stage and player prefabs and generates views, and ends by moving GameController to
 * PrepareThings; Play then turns on the game gravity. When GameController reports the player
 * ready, each player gets OnGameStart, the game starts and the spline speed is set, which also
 * starts or stops view generation. GameOver halts movement and hands off to GameController, whose
 * Over state triggers record keeping, a delayed game-over panel and score reporting.
 */
using System;
using UnityEngine;

using DG.Tweening;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

/// <summary>
/// Static facade that forwards Instance and both cached names to CurvyMainGameController.
/// </summary>
public class MainGameController
{
	public static CurvyMainGameController Instance{
		get{
			return CurvyMainGameController.Instance;
		}
	}

	public static string CachedPlayerName
	{
		get
		{
			return CurvyMainGameController.CachedPlayerName;
		}
	}

	public static string CachedStageName
	{
		get
		{
			return CurvyMainGameController.CachedStageName;
		}
	}
}

public class CurvyMainGameController: MonoBehaviour
{
	public static CurvyMainGameController Instance{get; private set;}

	[SerializeField]
	private string playerPrefabResourcesPath = "Prefabs/Players/";

	[SerializeField]
	private string stagePrefabResourcesPath = "Prefabs/Stages/";

	public HomePanel homePanel;
	public GameHUD gameHUD;

	public SkinPanel skinPanel;
	public AlertPanel alertPanel;
	public UnlockAlert unlockAlert;
	public GameOverPanel gameOverPanel;

	public GameObject mainCamera;

	public CurvySpline roadPath;

	public ViewsGeneratorManager viewsGenerators;

	public SplineController playerSplineController;

	public ScoreAdditionAnim scoreAdditionAnim;
	public MoneyAdditionAnim moneyAdditionAnim;

	[SerializeField]
	public float initPlayerSpeed = 20;

	[SerializeField]
	private float maxPlayerSpeed = 30, upPlayerSpeedStep = 0.1f;

	public float PlayerSplineSpeed{
		get{
			return playerSplineController.Speed;
		}
		set{
			// Only the upper bound is clamped: from the default 20, a step of 0.1 reaches 30 after
			// about 100 UpPlayersSpeed calls, and later calls leave it at 30.
			playerSplineController.Speed = Mathf.Min (value, this.maxPlayerSpeed);
			UpdatePlayersSpeed ();
		}
	}

	/// <summary>
	/// Static, so a loaded prefab survives scene reloads, and later Prepare calls reuse it instead
	/// of loading from Resources again.
	/// </summary>
	private static GameObject cachedPlayerPrefab;
	private static GameObject cachedStagePrefab;

	public static string CachedPlayerName { 
		get{
			return PlayerSettingRW.GetPlayerString ("CachedPlayerName");
		}
		set{ 
			PlayerSettingRW.SetPlayerValue ("CachedPlayerName", value);
		}
	}

	public static string CachedStageName { 
		get{
			return PlayerSettingRW.GetPlayerString ("CachedStageName");
		}
		set{ 
			PlayerSettingRW.SetPlayerValue ("CachedStageName", value);
		}
	}

	[SerializeField]
	private string defaultPlayerName;
	[SerializeField]
	private string defaultStageName;

	[SerializeField]
	private Vector3 gameGravity = Vector3.zero;

	private PlayerBase[] players;

	void Awake ()
	{
		Instance = this;
		// Defaults are written only when nothing is stored, so an earlier choice wins.
		if (string.IsNullOrEmpty (CachedPlayerName)) {
			CachedPlayerName = defaultPlayerName;
		}
		if (string.IsNullOrEmpty (CachedStageName)) {
			CachedStageName = defaultStageName;
		}
	}

	// Use this for initialization
	void Start ()
	{
		gameHUD.gameObject.SetActive (false);
		gameOverPanel.gameObject.SetActive (false);
		homePanel.gameObject.SetActive (true);
		skinPanel.onLockedSkinItemClick += OnLockedSkinItemClick;
		skinPanel.ClosePanel ();
		unlockAlert.gameObject.SetActive (false);

		// Gravity stays zero until Play sets gameGravity in the PrepareThings state.
		Physics.gravity = Vector3.zero;

		GameController.Instance.onGameStateChanged += GameController_Instance_onGameStateChanged;
		GameController.Instance.onPlayerReady += GameController_Instance_onPlayerReady;
	}

	public void Play ()
	{
		if (GameController.Instance.State == GameController.GameState.PrepareThings) {
			global::ColorDoor.scoreAddition = 1;
			Physics.gravity = gameGravity;
		}
	}

	private void UpdatePlayersSpeed ()
	{
		// PreparePlayer must have filled players before the speed setter runs, since this loop
		// dereferences it. A speed of zero or below stops view generation, and the start or stop
		// call runs once per player.
		foreach (PlayerBase player in players) {
			var playerMove = player.GetComponent<Playermovement> ();
			playerMove.PlayerSplineSpeed = PlayerSplineSpeed;
			if (PlayerSplineSpeed > 0) {
				Instance.viewsGenerators.StartGenerateViews ();
			} else {
				Instance.viewsGenerators.StopGenerateViews ();
			}
		}
	}

	public void UpPlayersSpeed(){
		PlayerSplineSpeed += upPlayerSpeedStep;
	}

	void OnDestroy ()
	{
		if (GameController.Instance != null) {
			GameController.Instance.onGameStateChanged -= GameController_Instance_onGameStateChanged;
			GameController.Instance.onPlayerReady -= GameController_Instance_onPlayerReady;
		}
	}

	void OnLockedSkinItemClick (SkinPanel sender, GameSkinItemBase skinItem)
	{
		unlockAlert.ShowAlert (skinItem);
	}

	void GameController_Instance_onPlayerReady (GameController sender, PlayerBase player)
	{
		Physics.gravity = Vector3.zero;

		foreach (PlayerBase p in players) {
			p.BroadcastMessage ("OnGameStart", SendMessageOptions.DontRequireReceiver);
		}
		GameController.Instance.StartGame ();
		PlayerSplineSpeed = initPlayerSpeed;
		gameHUD.gameObject.SetActive (true);
		Destroy (homePanel);
	}

	void GameController_Instance_onGameStateChanged (GameController sender, GameController.GameState oldState, GameController.GameState currentState)
	{
		if (currentState == GameController.GameState.Over) {
			var newRecord = false;
			// The BestScoreRecord setter already ignores values that are not higher, so this check
			// is needed to set newRecord.
			if (gameHUD.Score > PlayerWarehouse.BestScoreRecord) {
				PlayerWarehouse.BestScoreRecord = gameHUD.Score;
				newRecord = true;
			}
			PlayerWarehouse.PlayerTotalScore += gameHUD.Score;

			this.DelayInvoke (1f, delegate {
				gameOverPanel.ShowPanel (newRecord);
			});
			TryReportScore (newRecord);
		}
	}

	void TryReportScore (bool newRecord)
	{
		try {
			// Scores are reported only on a new record while a social platform is active; the same
			// score goes to both leaderboards. Any exception is logged, not rethrown, so the
			// game-over flow goes on.
			if (UnityEngine.Social.Active != null && newRecord) {
				DreamloSocialPlatform.Instance.ReportScore (gameHUD.Score, GameAppConfig.DreamloTopScoreLeaderboardId, null);
				UnityEngine.Social.Active.ReportScore (gameHUD.Score, GameAppConfig.TopScoreLeaderboardId, (bool suc) => {

				});
			}
		} catch (Exception e) {
			Debug.LogException (e);
		}
	}

	public void GameOver ()
	{
		// Movement and view generation stop and players are notified before GameController changes
		// state, which leads to the Over handler above.
		playerSplineController.Speed = 0;
		viewsGenerators.StopGenerateViews ();
		foreach (PlayerBase player in players) {
			player.BroadcastMessage ("OnGameOver", SendMessageOptions.DontRequireReceiver);
		}
		GameController.Instance.GameOver ();
	}

	public void PrepareStage (GameObject newSkinPrefab = null)
	{
		// A passed prefab replaces the cache and its name is saved. With null, the cached prefab
		// is reused, or else it is loaded from stagePrefabResourcesPath plus the stored name.
		if (newSkinPrefab != null) {
			cachedStagePrefab = newSkinPrefab;
			CachedStageName = newSkinPrefab.name;
		}
		if (cachedStagePrefab == null) {
			cachedStagePrefab = Resources.Load<GameObject> (stagePrefabResourcesPath + CachedStageName);
		}
		var roadConfig = cachedStagePrefab.GetComponent<RoadConfig> ();
		var pg = roadPath.GetComponent<CurvyPointGenerator> ();
		pg.SetRoadMaterial (roadConfig.roadMaterial);
	}

	public void PreparePlayer (GameObject newPlayerPrefab = null)
	{
		if (newPlayerPrefab != null) {
			cachedPlayerPrefab = newPlayerPrefab;
			CachedPlayerName = newPlayerPrefab.name;
		}
		if (cachedPlayerPrefab == null) {
			cachedPlayerPrefab = Resources.Load<GameObject> (playerPrefabResourcesPath + CachedPlayerName);
		} 
		// Old players are destroyed, so afterwards exactly one player exists, parented under the
		// spline controller.
		if (players != null && players.Length > 0) {
			foreach (PlayerBase oldPlayer in players) {
				
				GameObject.Destroy (oldPlayer.gameObject);
			}
		}
		var player = GameObject.Instantiate<GameObject> (cachedPlayerPrefab, playerSplineController.transform).GetComponent<PlayerBase> ();
		// Sent without DontRequireReceiver, so Unity logs an error if nothing in the player
		// hierarchy handles OnSpawn.
		player.BroadcastMessage ("OnSpawn");
		GameController.Instance.RegistPlayer (player);
		players = new PlayerBase[] {
			player
		};
	}

	public void PrepareGameSprites ()
	{
		// Sets Inited, resets the fog and builds the circle road. After 1.5 s it loads the stage,
		// puts the controller at position 8, spawns the player and shows the road. When view setup
		// completes, the state becomes PrepareThings and the fog starts fading in 0.3 s later.
		GameController.Instance.SetGameState (GameController.GameState.Inited);

		mainCamera.GetComponent<FadeInLightingFog> ().Reset ();
		var cpg = roadPath.GetComponent<CurvyPointGenerator> ();

		cpg.GenerateCircleRoad ();

		this.DelayInvoke (0.5f, delegate {
			this.DelayInvoke (1f, delegate {
				PrepareStage ();

				playerSplineController.AbsolutePosition = 8;
				PreparePlayer ();

				cpg.ShowRoad ();

				viewsGenerators.InitGeneratePosition (80, 400, 40, 0.6f, delegate {
					this.DelayInvoke (0.3f, delegate {
						mainCamera.GetComponent<FadeInLightingFog> ().StartFadeIn ();
					});
					GameController.Instance.SetGameState (GameController.GameState.PrepareThings);
				});
			});
		});
	}
}
