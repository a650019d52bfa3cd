/*
 * Starts the inspector-assigned music clip through AudioManager when the object starts, either at
 * once or after delay seconds via DelayInvoke.
 */
using UnityEngine;

public class BGMStarter : MonoBehaviour
{
	public AudioClip bgmClip;
	public float delay;
	public float volume = 1;

	void Start ()
	{
		StartBGMWithAudioManager ();
	}

	void StartBGMWithAudioManager(AudioClip audioClip = null)
	{
		if (audioClip != null) {
			bgmClip = audioClip;
		}
		if (bgmClip == null) {
			return;
		}

		if (delay > 0) {
			this.DelayInvoke (delay, () => {
				AudioManager.PlayBGM (bgmClip, volume);
			});
		} else {
			AudioManager.PlayBGM (bgmClip, volume);
		}
	}
}
