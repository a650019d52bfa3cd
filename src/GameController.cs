using UnityEngine;

public class GameController : MonoBehaviour
{
	public enum GameState
	{
		Inited,
		PrepareThings,
		Gaming,
		Over
	}

	public delegate void OnGameStateChanged(GameController sender, GameState oldState, GameState currentState);
	public delegate void OnPlayerReady(GameController sender, PlayerBase player);

	public static GameController Instance { get; private set; }

	public event OnGameStateChanged onGameStateChanged;
	public event OnPlayerReady onPlayerReady;

	public GameState State { get; private set; }

	public bool IsGaming
	{
		get
		{
			return State == GameState.Gaming;
		}
	}

	private PlayerBase player;

	void Awake()
	{
		Instance = this;
	}

	public void SetGameState(GameState state)
	{
		if (state == State)
		{
			return;
		}
		var oldState = State;
		State = state;
		if (onGameStateChanged != null)
		{
			onGameStateChanged(this, oldState, state);
		}
	}

	public void RegistPlayer(PlayerBase player)
	{
		this.player = player;
	}

	public void SetPlayerReady()
	{
		if (onPlayerReady != null)
		{
			onPlayerReady(this, player);
		}
	}

	public void StartGame()
	{
		SetGameState(GameState.Gaming);
	}

	public void GameOver()
	{
		SetGameState(GameState.Over);
	}
}
