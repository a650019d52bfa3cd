// Shared timer of the ad service stand-ins: runs actions on the main thread after a delay of game time (EngineHooks.Frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
	internal static class AdClock
	{
		static List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
		static float now;

		internal static event Action Reset;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Frame += Step;
			EngineHooks.Reset += () =>
			{
				pending.Clear();
				now = 0f;
				if (Reset != null)
				{
					Reset();
				}
			};
		}

		internal static void After(float seconds, Action action)
		{
			pending.Add(new KeyValuePair<float, Action>(now + seconds, action));
		}

		static void Step()
		{
			now += Time.unscaledDeltaTime;
			var due = pending.FindAll(p => p.Key <= now);
			pending.RemoveAll(p => p.Key <= now);
			foreach (var p in due)
			{
				try
				{
					p.Value();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
