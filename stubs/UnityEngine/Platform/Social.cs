// Stand-in for Unity's Social API and its default local platform (engine stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Gives Unity's Social calls a default platform that keeps everything in memory. Sign-in
	/// always succeeds and calls back before Authenticate returns. ReportScore keeps only the
	/// highest score per board, and only after sign-in. ShowLeaderboardUI only logs the boards. The
	/// platform interface carries only these calls, unlike Unity's, which also loads scores and
	/// handles achievements.
	/// </summary>
	public enum UserState
	{
		Online,
		OnlineAndAway,
		OnlineAndBusy,
		Offline,
		Playing
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	// Unity's default platform on a device without a social service: sign-in succeeds, best scores kept per board in memory.
	public class Local : ISocialPlatform
	{
		readonly string tag;
		readonly LocalUser user;
		readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public Local(string tag, string userName)
		{
			this.tag = tag;
			user = new LocalUser(tag, userName);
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
			Debug.Log(tag + " ReportScore " + score + " to " + board + (ok ? "" : " refused: not signed in"));
			if (callback != null)
			{
				callback(ok);
			}
		}

		public void ShowLeaderboardUI()
		{
			var lines = new List<string>();
			foreach (var b in boards)
			{
				lines.Add(b.Key + "=" + b.Value);
			}
			Debug.Log(tag + (user.authenticated ? " leaderboards: " + string.Join(", ", lines) : " ShowLeaderboardUI refused: not signed in"));
		}

		class LocalUser : ILocalUser
		{
			readonly string tag, name;

			public LocalUser(string tag, string name)
			{
				this.tag = tag;
				this.name = name;
			}

			public bool authenticated { get; private set; }
			public bool underage { get { return false; } }
			public string userName { get { return authenticated ? name : ""; } }
			public string id { get { return authenticated ? "0" : ""; } }
			public bool isFriend { get { return false; } }
			public UserState state { get { return UserState.Online; } }
			public Texture2D image { get { return null; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }

			public void Authenticate(Action<bool> callback)
			{
				Authenticate((ok, msg) =>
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
				Debug.Log(tag + " signed in as " + userName);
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
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local("Social:", "Local User")); }
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () => active = null;
		}
	}
}
