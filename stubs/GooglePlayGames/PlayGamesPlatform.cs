// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): sign-in succeeds, best scores kept per board in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, long> boards = new Dictionary<string, long>();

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

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok && (!boards.ContainsKey(board) || boards[board] < score))
			{
				boards[board] = score;
			}
			Debug.Log("[gpg] ReportScore " + score + " to " + board + (ok ? "" : " refused: not signed in"));
			if (callback != null)
			{
				callback(ok);
			}
		}

		public void ShowLeaderboardUI()
		{
			if (!user.authenticated)
			{
				Debug.Log("[gpg] ShowLeaderboardUI refused: not signed in");
				return;
			}
			Debug.Log("[gpg] leaderboards: " + string.Join(", ", boards.Select(b => b.Key + "=" + b.Value)));
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public bool underage { get { return false; } }
		public string userName { get { return authenticated ? "Player" : ""; } }
		public string id { get { return authenticated ? "g01" : ""; } }
		public bool isFriend { get { return false; } }
		public UserState state { get { return UserState.Online; } }
		public Texture2D image { get { return null; } }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }

		public void Authenticate(Action<bool> callback)
		{
			Authenticate((ok, error) =>
			{
				if (callback != null)
				{
					callback(ok);
				}
			});
		}

		public void Authenticate(Action<bool, string> callback)
		{
			authenticated = true;
			Debug.Log("[gpg] signed in as " + userName);
			if (callback != null)
			{
				callback(true, null);
			}
		}

		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(authenticated);
			}
		}
	}
}
