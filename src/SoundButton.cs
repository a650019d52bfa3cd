/*
 * Shows or hides sound and music buttons in on/off pairs according to AudioManager, and toggles
 * the matching setting when clicked. Every instance stays in a static list from Awake until
 * OnDestroy, so a volume change can refresh them all, including ones that are currently hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
	public enum SoundButtonType
	{
		SoundOn,
		SoundOff,
		MusicOn,
		MusicOff,
	}

	static List<SoundButton> managedSoundButtons = new List<SoundButton> ();

	public SoundButtonType type;

	public static void UpdateManagedSoundButtons ()
	{
		foreach (var btn in managedSoundButtons) {
			btn.UpdateButton ();
		}
	}

	void Awake ()
	{
		managedSoundButtons.Add (this);

        GetComponent<Button>().onClick.AddListener (onClickSoundButton);

    }

	// Use this for initialization
	void Start ()
	{
		UpdateButton ();
	}

	void OnDestroy ()
	{
		managedSoundButtons.Remove (this);
	}

	void UpdateButton ()
	{
		switch (type) {
		case SoundButtonType.SoundOff:
			gameObject.SetActive (!AudioManager.IsSoundOn);
			break;
		case SoundButtonType.SoundOn:
			gameObject.SetActive (AudioManager.IsSoundOn);
			break;
		case SoundButtonType.MusicOff:
			gameObject.SetActive (!AudioManager.IsMusicOn);
			break;
		case SoundButtonType.MusicOn:
			gameObject.SetActive (AudioManager.IsMusicOn);
			break;
		}
	}

	void onClickSoundButton ()
	{
		// Both sound types toggle sound and both music types toggle music; the setter's refresh
		// then swaps which button of the pair is active.
		if (type == SoundButtonType.SoundOff || type == SoundButtonType.SoundOn) {
			AudioManager.ToogleSound ();
		} else {
			AudioManager.ToggleMusic ();
		}
	}
}
