// Stand-in for Unity's VideoPlayer: plays for a stand-in length and reports its end (engine stand-in, see README).
using System;

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		public event EventHandler loopPointReached;
		public string url;
		public bool isLooping;
		// Not Unity API: the length in seconds the stand-in plays for (a real player reads it from the file).
		public float standInLength = 5f;
		[NonSerialized] bool playing;
		[NonSerialized] float playedTime;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				return;
			}
			if (!playing)
			{
				Console.WriteLine("[video] play " + url);
			}
			playing = true;
		}

		public void Stop()
		{
			if (playing)
			{
				Console.WriteLine("[video] stop " + url);
			}
			playing = false;
			playedTime = 0f;
		}

		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			if (!playing)
			{
				return;
			}
			playedTime += Time.deltaTime;
			if (playedTime >= standInLength)
			{
				playedTime = isLooping ? playedTime - standInLength : 0f;
				playing = isLooping;
				if (loopPointReached != null)
				{
					loopPointReached(this);
				}
			}
		}
	}
}
