/*
 * Plays a click sound through AudioManager whenever the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonClickEffect : MonoBehaviour
{
	public AudioClip effectClip;
	public float volume = 1f;

	UnityAction onClick;

	void Awake()
	{
		// Kept in a field so OnDestroy removes the same delegate instance that Start added.
		onClick = () => {
			AudioManager.PlayEffect(effectClip, volume);
		};
	}

	// Use this for initialization
	void Start ()
	{
		var button = GetComponent<Button> ();
		if (button != null) {
			button.onClick.AddListener (onClick);
		}
	}

	void OnDestroy()
	{
		var button = GetComponent<Button> ();
		if (button != null) {
			button.onClick.RemoveListener (onClick);
		}
	}
}
