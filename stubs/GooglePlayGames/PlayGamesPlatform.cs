// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): sign-in succeeds, best scores kept per board in memory.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		PlayGamesPlatform() : base("[gpg]", "Player")
		{
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () => instance = null;
		}

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
	}
}
