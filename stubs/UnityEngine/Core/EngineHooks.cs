// Internal hooks of the engine stand-in for the other stand-ins (not Unity API).
using System;

namespace UnityEngine
{
	internal static class EngineHooks
	{
		internal static event Action Reset;      // raised by Host.Reset() after the core state is cleared
		internal static event Action FixedStep;  // raised after all FixedUpdate() calls of each fixed step (physics)
		internal static event Action Frame;      // raised once per frame after all Update() calls, before coroutines (tweens, timers)

		internal static void RaiseReset()
		{
			Raise(Reset);
		}

		internal static void RaiseFixedStep()
		{
			Raise(FixedStep);
		}

		internal static void RaiseFrame()
		{
			Raise(Frame);
		}

		static void Raise(Action a)
		{
			if (a != null)
			{
				foreach (Action h in a.GetInvocationList())
				{
					Engine.Safe(h);
				}
			}
		}
	}
}
