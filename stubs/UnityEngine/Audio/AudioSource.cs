// Stand-in for Unity's AudioSource and AudioClip; the "speaker" prints what would be heard (engine stand-in, see README).
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Stands in for a clip imported in the editor.
		public AudioClip(string name, float length = 1f)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// As a plain field, volume keeps any value set, while Unity clamps AudioSource.volume to
		/// the range 0 to 1.
		/// </summary>
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[SerializeField] bool muted;
		[NonSerialized] bool playing;
		[NonSerialized] float playedTime;

		public bool isPlaying { get { return playing; } }

		public bool mute
		{
			get { return muted; }
			set
			{
				if (value != muted && isPlaying)
				{
					Speak(value ? "mute" : "unmute", clip, -1f);
				}
				muted = value;
			}
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		void OnDisable()
		{
			playing = false;
		}

		void Update()
		{
			if (isPlaying)
			{
				playedTime += Time.unscaledDeltaTime;
				playing = clip != null && (loop || playedTime < clip.length);
			}
		}

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			playing = true;
			playedTime = 0f;
			Speak(loop ? "play loop" : "play", clip, volume);
		}

		public void Stop()
		{
			if (playing)
			{
				playing = false;
				Speak("stop", clip, -1f);
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (!isActiveAndEnabled)
			{
				return;
			}
			// A null clip is not checked and makes Speak throw, whereas Unity logs an error for a
			// null clip instead.
			Speak("oneshot", clip, volume * volumeScale);
		}

		void Speak(string what, AudioClip c, float vol)
		{
			string line = "[audio] " + what + " " + c.name;
			if (vol >= 0f)
			{
				line += " vol=" + vol.ToString("F2", CultureInfo.InvariantCulture) + (muted ? " (muted)" : "");
			}
			Console.WriteLine(line);
		}
	}
}
