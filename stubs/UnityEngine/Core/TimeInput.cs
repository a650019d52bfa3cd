// Stand-in for Unity's Time, Screen, Input, KeyCode, Touch and TouchPhase (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// In this stub every frame lasts exactly 1/60 s of simulated time, and deltaTime is that
		/// figure times timeScale. Unity measures deltaTime from the real time that has passed.
		/// </summary>
		internal const float FrameTime = 1f / 60f;
		internal static double clock, unscaledClock;
		static float dt;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return frameCount > 0 ? FrameTime : 0f; } }
		public static float time { get { return (float)clock; } }
		public static float unscaledTime { get { return (float)unscaledClock; } }
		/// <summary>
		/// This follows the simulated unscaled clock rather than wall-clock time as in Unity, so it
		/// advances only as frames are stepped.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaledClock; } }

		internal static void Advance()
		{
			frameCount++;
			dt = FrameTime * timeScale;
			clock += dt;
			unscaledClock += FrameTime;
		}

		internal static void Reset()
		{
			clock = unscaledClock = 0;
			dt = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size here is a fixed 720 by 1280 unless it is set internally. Unity reports
		/// the real display or window size.
		/// </summary>
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;

		internal static void Reset()
		{
			width = 720;
			height = 1280;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyCode> nextDown = new List<KeyCode>(), nextUp = new List<KeyCode>();
		static readonly Dictionary<int, (Touch touch, double time)> lastTouch = new Dictionary<int, (Touch, double)>();
		static Touch[] touches = new Touch[0], nextTouches;

		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static int touchCount { get { return touches.Length; } }

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		internal static void Press(KeyCode key)
		{
			nextDown.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			nextUp.Add(key);
		}

		internal static void SetTouches(Touch[] t)
		{
			nextTouches = t;
		}

		// Start of a frame: queued presses and releases take effect (a release queued with its press waits one frame).
		internal static void Apply()
		{
			down.Clear();
			up.Clear();
			foreach (var k in nextDown)
			{
				if (held.Add(k))
				{
					down.Add(k);
				}
			}
			nextDown.Clear();
			foreach (var k in nextUp.ToArray())
			{
				if (!down.Contains(k))
				{
					nextUp.Remove(k);
					if (held.Remove(k))
					{
						up.Add(k);
					}
				}
			}
			touches = nextTouches ?? new Touch[0];
			nextTouches = null;
			for (int i = 0; i < touches.Length; i++)
			{
				var t = touches[i];
				if (lastTouch.TryGetValue(t.fingerId, out var last) && t.phase != TouchPhase.Began)
				{
					if (t.deltaTime == 0f)
					{
						t.deltaTime = (float)(Time.unscaledClock - last.time);
					}
					if (t.deltaPosition == Vector2.zero)
					{
						t.deltaPosition = t.position - last.touch.position;
					}
				}
				else if (t.deltaTime == 0f)
				{
					t.deltaTime = Time.unscaledDeltaTime;
				}
				touches[i] = t;
				lastTouch[t.fingerId] = (t, Time.unscaledClock);
			}
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			nextDown.Clear();
			nextUp.Clear();
			lastTouch.Clear();
			touches = new Touch[0];
			nextTouches = null;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Print = 316,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
