// Shared helper of the in-process rule tests: a reset engine with fresh data folders, and a frame loop that waits.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace Rules
{
	static class Fx
	{
		// This process's folders, removed when it ends.
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "rule-tests-" + Environment.ProcessId);
		static string last;

		static Fx()
		{
			AppDomain.CurrentDomain.ProcessExit += (s, e) =>
			{
				if (Directory.Exists(Root))
				{
					Directory.Delete(Root, true);
				}
			};
		}

		// A reset engine on an empty persistent data folder; the game's static caches start empty, as in a new process.
		public static string Fresh()
		{
			Host.Reset();
			if (last != null && Directory.Exists(last))
			{
				Directory.Delete(last, true);
			}
			last = Path.Combine(Root, Guid.NewGuid().ToString("N"));
			Host.PersistentDataPath = last;
			Host.TemporaryCachePath = Path.Combine(last, "cache");
			typeof(PlayerWarehouse).GetField("_unlockedSkinItems", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			PlayerAssetsCenter.Init();
			return last;
		}

		// Objects made in build() wake together, after their fields are set (as a scene loads).
		public static void Scene(Action build)
		{
			Host.RegisterScene("Test", build);
			Host.LoadFirstScene("Test");
		}

		// Runs frames until done() (web transfers finish on worker threads); false if it never is.
		public static bool RunUntil(Func<bool> done, int frames = 3000)
		{
			for (int i = 0; i < frames && !done(); i++)
			{
				Host.RunFrames(1);
				Thread.Sleep(1);
			}
			return done();
		}
	}
}
