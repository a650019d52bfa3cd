/*
 * Persistent singleton that pauses and resumes by switching Time.timeScale between 0 and 1,
 * raising onPaused or onResumed only when the state actually changes.
 */
using UnityEngine;
using DG.Tweening;


public class Game : MonoBehaviour {
	public static Game Instance{
		get;
		private set;
	}

	public bool Paused{
		get;
		private set;
	}

	public delegate void OnPaused();
	public delegate void OnResumed();

	public event OnPaused onPaused;
	public event OnResumed onResumed;

	public void PauseGame()
	{
		if (!Paused) {
			Paused = true;
			Time.timeScale = 0;
			if (onPaused != null) {
				onPaused ();
			}
		}
	}

	public void ResumeGame()
	{
		if (Paused) {
			Paused = false;
			Time.timeScale = 1;
			if (onResumed != null) {
				onResumed ();
			}
		}
	}

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else {
			// Removes only this component from a duplicate, leaving the rest of its GameObject.
			Destroy (this);
		}
	}
	void Start ()
	{
		ResumeGame ();
	}
}
