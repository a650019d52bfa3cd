/*
 * Keeps one persistent object with two audio sources behind static methods, one for one-shot
 * effects and one for looping music. Init must run before any setter or play method, because they
 * all go through Instance. Music and sound volumes are read lazily from PlayerPrefs, cached, and
 * written back on every change, and each change also refreshes the registered SoundButtons.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private static string playingBGMName;
	/// <summary>
	/// A negative value marks the cache as not yet loaded; a missing pref then loads as 0, so both
	/// start switched off.
	/// </summary>
	private static float cachedMusicVolume = -1;
	private static float cachedSoundVolume = -1;

	public static void Init()
	{
		if (Instance == null) {
			Instance = new GameObject ("AudioManager", new[]{ typeof(AudioManager) }).GetComponent<AudioManager> ();
			Instance.effectPlayer = Instance.gameObject.AddComponent<AudioSource> ();
			Instance.effectPlayer.playOnAwake = false;
			Instance.bgmPlayer = Instance.gameObject.AddComponent<AudioSource> ();
			Instance.bgmPlayer.playOnAwake = false;

			DontDestroyOnLoad (Instance.gameObject);
			Debug.Log ("AudioManager Inited");
		} else {
			Debug.Log ("AudioManager Was Inited");
		}
	}

	void OnDestroy()
	{
		// Clears the reference only when this is the live instance, so destroying another copy
		// leaves it in place.
		if(Instance == this)
			Instance = null;
	}

	public static AudioManager Instance {
		get;
		private set;
	}

	public static float MusicVolume {
		get{
			if(cachedMusicVolume < 0)
			{
				cachedMusicVolume = PlayerPrefs.GetFloat(PlayerSetting.GetPlayerSettingKey("MusicVoice"), 0);
			}
			return cachedMusicVolume;
		}
		set{			
			cachedMusicVolume = value;
			Instance.bgmPlayer.volume = value;

			// Zero stops the music outright; any positive value restarts a stopped player with its
			// current clip.
			if(value <= 0){
				Instance.bgmPlayer.Stop ();	
			}else{
				if(Instance.bgmPlayer.isPlaying == false)
				{
					Instance.bgmPlayer.Play ();
				}
			}
			PlayerPrefs.SetFloat(PlayerSetting.GetPlayerSettingKey("MusicVoice"), value);
			SoundButton.UpdateManagedSoundButtons ();
		}
	}

	public static float SoundVolume {
		get{
			if(cachedSoundVolume < 0)
			{
				cachedSoundVolume = PlayerPrefs.GetFloat(PlayerSetting.GetPlayerSettingKey("SoundVoice"), 0);
			}

			return cachedSoundVolume;
		}
		set{
			cachedSoundVolume = value;
			Instance.effectPlayer.volume = value;

			if (value <= 0) {
				Instance.effectPlayer.Stop ();
			}
			PlayerPrefs.SetFloat(PlayerSetting.GetPlayerSettingKey("SoundVoice"), value);
			SoundButton.UpdateManagedSoundButtons ();
		}
	}
	public static bool IsSoundOn{ get{ return SoundVolume > 0;} }
	public static bool IsMusicOn{ get{ return MusicVolume > 0;} }
	/// <summary>
	/// Toggles switch between 0 and 1 only, so a partial volume such as 0.5 becomes 0 and the next
	/// toggle gives 1.
	/// </summary>
	public static void ToggleMusic(){ MusicVolume = IsMusicOn ? 0 : 1 ; }
	public static void ToogleSound(){ SoundVolume = IsSoundOn ? 0 : 1; }

	public static void PlayEffect(AudioSource audioSource){
		if(audioSource == null || audioSource.clip == null || audioSource.volume == 0) return;
		PlayEffect (audioSource.clip, audioSource.volume);
	}

	public static void PlayEffect (AudioClip effectClip, float volume = 1f)
	{
		if (effectClip == null) {
			return;
		}
		var effectVolume = SoundVolume;
		if (effectVolume > 0) {
			try{
				// The source stays at full volume so the PlayOneShot scale alone sets loudness:
				// SoundVolume 0.5 with volume 0.8 plays at 0.4.
				Instance.effectPlayer.volume = 1;
				Instance.effectPlayer.mute = false;
				Instance.effectPlayer.PlayOneShot (effectClip, effectVolume*volume);
			}catch(Exception ex){
				Debug.LogException(ex);
			}
		}
	}

	public static void PlayBGM(AudioSource bgm){
		if (bgm == null || bgm.clip == null || bgm.volume == 0)
			return;
		PlayBGM (bgm.clip, bgm.volume);
	}

	public static void PlayBGM (AudioClip bgm, float volume = 1f)
	{
		if (IsMusicOn) {
			if (bgm != null) {
				Instance.bgmPlayer.loop = true;
				Instance.bgmPlayer.mute = false;
				Instance.bgmPlayer.volume = MusicVolume * volume;
				// Restarts only for a stopped player or a clip with a different name; asking again
				// for the playing clip just updates its volume.
				if (Instance.bgmPlayer.isPlaying == false || string.IsNullOrEmpty(playingBGMName) || playingBGMName != bgm.name) {
					Instance.bgmPlayer.clip = bgm;
					playingBGMName = bgm.name;
					Instance.bgmPlayer.Play ();
				}
			}
		}
	}

	public static void MuteBGM()
	{
		Instance.bgmPlayer.mute = true;
	}

	public static void UnmuteBGM()
	{
		Instance.bgmPlayer.mute = false;
	}

	public static void StopBGM ()
	{
		if (Instance.bgmPlayer.isPlaying) {
			Instance.bgmPlayer.Stop ();

		}
	}

	public static void ResumeBGM ()
	{
		if (Instance.bgmPlayer.isPlaying == false && Instance.bgmPlayer.clip != null) {
			Instance.bgmPlayer.Play ();
		}
	}

	private AudioSource effectPlayer;
	private AudioSource bgmPlayer;
}
