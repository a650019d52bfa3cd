// The TordaLin video ad client's rules: config download and parse, ready content, limits, view records.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Ev = TordaLinEventArgs.EventType;

namespace Rules
{
	/// <summary>
	/// Checks the TordaLin video ad client against config and media served as file URLs from a
	/// local web folder. The constructor wipes the client's folders, writes small media files, sets
	/// the host's paths, marks one package as installed and initialises TordaLin. Dispose waits for
	/// any download to finish. Helpers build config JSON, write view-record files and raise ad
	/// events through reflection. Tests advance frames until the client reaches a state, then
	/// assert on the content chosen, the limits applied and the saved records.
	/// </summary>
	public class TordaLinTests : IDisposable
	{
		// All these tests share the client's folders and empty them first.
		static readonly string Root = Path.Combine(Fx.Root, "tordalin");
		/// <summary>
		/// Data holds the saved config and view records, cache holds downloaded media, and web is
		/// what the file URLs point at.
		/// </summary>
		static readonly string Data = Path.Combine(Root, "data"), Cache = Path.Combine(Root, "cache"), Web = Path.Combine(Root, "web");
		static readonly string ConfigFile = Path.Combine(Data, "TordaLinGithubVideoConfig.json");
		static readonly string RecordsFile = Path.Combine(Data, "TordaLinShowGithubVideoRecord.json");
		/// <summary>
		/// Handle to the non-public raise method; Send uses it to feed the start, open and close
		/// events of a view.
		/// </summary>
		static readonly MethodInfo Raise = typeof(IBTAdsProvider).GetMethod("RaiseTordaLinEvent", BindingFlags.NonPublic | BindingFlags.Instance);

		// The client takes its folders from the first Application paths it sees; other tests run the game in this process too.
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void FixClientFolders()
		{
			Host.PersistentDataPath = Data;
			Host.TemporaryCachePath = Cache;
			// Forces the client's static constructor to run now, while the host paths point at
			// these folders.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TordaLinGithubVideoAdClient).TypeHandle);
		}

		public TordaLinTests()
		{
			if (Directory.Exists(Root))
			{
				// A recursive delete, so each test starts with no saved config, records or cached
				// media.
				Directory.Delete(Root, true);
			}
			Directory.CreateDirectory(Web);
			File.WriteAllText(Path.Combine(Web, "ad.png"), "image");
			File.WriteAllText(Path.Combine(Web, "ad.mp4"), "video");
			Host.Reset();
			// The paths are set again after Host.Reset, matching the module initializer.
			Host.PersistentDataPath = Data;
			Host.TemporaryCachePath = Cache;
			// The package the "Installed" content links to.
			Host.SetInstalledPackages("com.installed.app");
			TordaLin.InitTordaLin();
		}

		// A transfer still running would write its .tmp file into the next test's folders.
		public void Dispose()
		{
			Fx.RunUntil(() => Host.FindPath("WWWDownloader") == null);
		}

		static string Url(string name)
		{
			return new Uri(Path.Combine(Web, name)).AbsoluteUri;
		}

		static string Content(string id, int priority, string pkg = null, string limit = "", string interval = "")
		{
			// With $$$, triple braces interpolate and single braces stay literal JSON. An empty
			// Limit or IntervalLimit leaves the content unlimited, and the default package is
			// "com.ad." plus the id, which is not installed.
			return $$$"""{"ContentId":"{{{id}}}","Priority":{{{priority}}},"Limit":"{{{limit}}}","IntervalLimit":"{{{interval}}}","ImageUrl":"{{{Url("ad.png")}}}","VideoUrl":"{{{Url("ad.mp4")}}}","Link":{"AndroidPackageId":"{{{pkg ?? "com.ad." + id}}}"}}""";
		}

		static string Placement(string id, string limit = "", string interval = "")
		{
			return $$"""{"PlacementId":"{{id}}","Limit":"{{limit}}","IntervalLimit":"{{interval}}"}""";
		}

		static string Config(string[] contents, params string[] placements)
		{
			return "{\"VideoAdContents\":[" + string.Join(",", contents) + "],\"Placements\":[" + string.Join(",", placements) + "]}";
		}

		static void Serve(string[] contents, params string[] placements)
		{
			File.WriteAllText(Path.Combine(Web, "config.json"), Config(contents, placements));
		}

		// Views of placement P with content A, given in minutes ago, stored oldest first as the client stores them.
		static long[] WriteRecords(string placementId, params double[] minutesAgo)
		{
			// Sorting minutes-ago in descending order puts the oldest first: 10,20 is stored as 20
			// minutes ago, then 10. The ticks are returned for later comparison.
			var ticks = minutesAgo.OrderByDescending(m => m).Select(m => DateTime.Now.AddMinutes(-m).Ticks).ToArray();
			var records = ticks.Select(t => $$"""{"PId":"{{placementId}}","AdCId":"A","Opened":false,"Tk":{{t}}}""");
			Directory.CreateDirectory(Data);
			File.WriteAllText(RecordsFile, "{\"Records\":[" + string.Join(",", records) + "]}");
			return ticks;
		}

		static TordaLinGithubVideoAdClient Client(int configVersion = 0)
		{
			return new TordaLinGithubVideoAdClient(Url("config.json"), configVersion);
		}

		static bool MediaLoaded(TordaLinGithubVideoAdClient client, string placementId)
		{
			var content = client.GetPlacement(placementId)?.GetAdContent() as VideoAdContent;
			// True once the chosen content's video file is on disk, regardless of any limit.
			return content != null && File.Exists(content.VideoLocalUrl);
		}

		static void Send(TordaLinGithubVideoAdClient client, Ev type, string placementId)
		{
			Raise.Invoke(client, new object[] { new TordaLinEventArgs { AdsEventType = type, Placement = client.GetPlacement(placementId) } });
		}

		[Fact]
		public void ReadyContentIsTheFirstOfTheHighestPriorityThatMayShow()
		{
			// All priority-9 contents are excluded: Self links to this app, Installed to an
			// installed package, and NoLink has no package. Of the priority-5 pair, the first
			// listed, Best, wins over Tie, and Low is never reached.
			Serve(new[] { Content("Low", 1), Content("Self", 9, Application.identifier), Content("Installed", 9, "com.installed.app"),
				Content("NoLink", 9, ""), Content("Best", 5), Content("Tie", 5) }, Placement("P"));
			var client = Client();
			Assert.True(Fx.RunUntil(() => client.IsAdLoaded("P")));
			Assert.Equal("Best", client.GetPlacement("P").GetAdContent().ContentId);
			Assert.True(File.Exists(ConfigFile));
			Assert.Null(client.GetPlacement("Q"));
			Assert.False(client.IsAdLoaded("Q"));
		}

		[Fact]
		public void CacheFileIsNamedByTheUrlsMd5()
		{
			Serve(new string[0]);
			var client = Client();
			// The file sits in TordaLinCaches and keeps the URL's extension; a URL without one
			// still lands in that folder.
			Assert.Equal(Path.Combine(Cache, "TordaLinCaches", "d41b4ed42b5cec0e1794ba03120ab39d.mp4"), client.GetLocalFileName("http://h/v.mp4"));
			Assert.Equal(Path.Combine(Cache, "TordaLinCaches"), Path.GetDirectoryName(client.GetLocalFileName("http://h/noext")));
		}

		[Fact]
		public void FailedConfigDownloadIsRetriedAfter30Seconds()
		{
			// No config is served yet, so the first download fails.
			var client = Client();
			Assert.True(Fx.RunUntil(() => Host.FindPath("WWWDownloader") == null));
			Serve(new[] { Content("A", 1) }, Placement("P"));
			// At 25 s no retry has happened; the config only appears later.
			Host.RunSeconds(25f);
			Assert.Null(client.GetPlacement("P"));
			Assert.True(Fx.RunUntil(() => client.GetPlacement("P") != null));
		}

		[Theory]
		[InlineData(11, 0, false)]
		[InlineData(13, 0, true)]
		[InlineData(1, 1, true)]
		public void CachedConfigIsFetchedAgainAfter12HoursOrANewerVersion(int hoursOld, int version, bool fetched)
		{
			Directory.CreateDirectory(Data);
			File.WriteAllText(ConfigFile, Config(new[] { Content("A", 1) }, Placement("Old")));
			// Worked cases: an 11-hour-old file is kept and Old stays; a 13-hour-old file is
			// replaced by New; version 1 replaces even a 1-hour-old file.
			File.SetLastWriteTime(ConfigFile, DateTime.Now.AddHours(-hoursOld));
			Serve(new[] { Content("A", 1) }, Placement("New"));
			var client = Client(version);
			Assert.Equal(fetched, Fx.RunUntil(() => client.GetPlacement("New") != null, 300));
			Assert.Equal(!fetched, client.GetPlacement("Old") != null);
		}

		/// <summary>
		/// Worked cases: with "2/1d", one view 10 minutes ago is allowed but two are not. With
		/// "1/1h", a view 120 minutes ago is allowed. 5460s is 91 minutes, so a view 90 minutes ago
		/// blocks; 89m does not, 2h and 1d do, and the unknown units t and x block nothing.
		/// </summary>
		[Theory]
		[InlineData("", "2/1d", "10", true)]
		[InlineData("", "2/1d", "10,20", false)]
		[InlineData("", "1/1h", "120", true)]
		[InlineData("5460s", "", "90", false)]
		[InlineData("89m", "", "90", true)]
		[InlineData("2h", "", "90", false)]
		[InlineData("1d", "", "90", false)]
		[InlineData("9t", "", "90", true)]
		[InlineData("9x", "", "90", true)]
		public void PlacementLimits(string interval, string limit, string viewsMinutesAgo, bool loaded)
		{
			Serve(new[] { Content("A", 1) }, Placement("P", limit, interval));
			WriteRecords("P", viewsMinutesAgo.Split(',').Select(double.Parse).ToArray());
			var client = Client();
			// Waiting for the media first means a false result comes from the limits, not from a
			// pending download.
			Assert.True(Fx.RunUntil(() => MediaLoaded(client, "P")));
			Assert.Equal(loaded, client.IsAdLoaded("P"));
		}

		[Theory]
		[InlineData("3", typeof(IndexOutOfRangeException))]
		[InlineData("x/1d", typeof(FormatException))]
		public void MalformedLimitThrows(string limit, Type error)
		{
			Serve(new[] { Content("A", 1) }, Placement("P", limit));
			var client = Client();
			Assert.True(Fx.RunUntil(() => client.GetPlacement("P") != null));
			// Both errors come from IsAdLoaded: a limit without '/' or with a non-numeric count
			// throws, even though the config loaded.
			Assert.Throws(error, () => client.IsAdLoaded("P"));
		}

		[Theory]
		[InlineData("1/1d", "", 60, "B")]
		[InlineData("2/1d", "", 60, "A")]
		[InlineData("1/1h", "", 120, "A")]
		[InlineData("", "30m", 10, "B")]
		[InlineData("", "30m", 60, "A")]
		public void LimitedContentIsPassedOver(string limit, string interval, double viewMinutesAgo, string chosen)
		{
			// The records name content A, so they count against A's own limits. When A is blocked,
			// priority-1 B is chosen. Worked: "1/1d" after a view 60 minutes ago picks B; "2/1d"
			// keeps A; "30m" blocks A at 10 minutes but not at 60.
			Serve(new[] { Content("A", 5, null, limit, interval), Content("B", 1) }, Placement("P"));
			WriteRecords("P", viewMinutesAgo);
			var client = Client();
			Assert.True(Fx.RunUntil(() => client.GetPlacement("P") != null));
			Assert.Equal(chosen, client.GetPlacement("P").GetAdContent().ContentId);
		}

		// Content shown up to its limit gives way to the next; with none left nothing is ready, and loading the placement does nothing.
		[Fact]
		public void ContentAtItsLimitGivesWayUntilNoneIsLeft()
		{
			Serve(new[] { Content("A", 5, null, "1/1d"), Content("B", 1, null, "1/1d") }, Placement("P"));
			var client = Client();
			Assert.True(Fx.RunUntil(() => client.IsAdLoaded("P")));
			foreach (var id in new[] { "A", "B" })
			{
				Assert.Equal(id, client.GetPlacement("P").GetAdContent().ContentId);
				Send(client, Ev.OnAdWillStart, "P");
				// A start and a close count as one view, which fills that content's "1/1d" limit.
				Send(client, Ev.OnCloseAd, "P");
			}
			Assert.Null(client.GetPlacement("P").GetAdContent());
			// With every content at its limit, a load attempt leaves the placement not loaded.
			client.LoadPlacement("P");
			Assert.False(client.IsAdLoaded("P"));
		}

		// The hub with TordaLin as its one network: nothing plays before the media is in, then the ad shows.
		[Fact]
		public void HubWithOnlyTordaLinPlaysItOnceLoaded()
		{
			Serve(new[] { Content("A", 1) }, Placement("P"));
			Scenes.Register();
			// The provider is set before the scene is built.
			TordaLin.Instance.VideoAdsProvider = Client();
			Fx.Scene(() =>
			{
				var a = new GameObject("AdManager");
				a.AddComponent<AdManager>();
				// The default placement is a private field, set through reflection to "P".
				typeof(TordaLinScript).GetField("defaultVideoAdPlacement", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(a.AddComponent<TordaLinScript>(), "P");
				a.AddComponent<InsertTypeAdHub>();
			});
			Host.RunFrames(1);
			var hub = AdManager.Instance.GetInsertTypeAdHub();
			// The media is not downloaded yet, so the hub refuses.
			Assert.False(hub.PlayNormalAdVideo());
			Assert.True(Fx.RunUntil(() => hub.IsVideoLoaded));
			Assert.True(hub.PlayNormalAdVideo());
			Assert.NotNull(Host.FindPath("TordaLinVideoAd"));
		}

		[Fact]
		public void ViewIsRecordedAndTheLatest200Kept()
		{
			Serve(new[] { Content("A", 1) }, Placement("P", "1/1d"));
			// 200 views of "Old", 3000 down to 2801 minutes ago, fill the file.
			var old = WriteRecords("Old", Enumerable.Range(0, 200).Select(i => 3000.0 - i).ToArray());
			var client = Client();
			Assert.True(Fx.RunUntil(() => client.IsAdLoaded("P")));
			Send(client, Ev.OnAdWillStart, "P");
			Send(client, Ev.OnOpenAd, "P");
			Send(client, Ev.OnCloseAd, "P");
			// Placement "1/1d" allows one view, so the placement is no longer ready.
			Assert.False(client.IsAdLoaded("P"));
			var records = JsonDocument.Parse(File.ReadAllText(RecordsFile)).RootElement.GetProperty("Records");
			Assert.Equal(200, records.GetArrayLength());
			// Adding the view drops the oldest record, old[0], so old[1] is now first.
			Assert.Equal(old[1], records[0].GetProperty("Tk").GetInt64());
			var last = records[199];
			Assert.Equal("P", last.GetProperty("PId").GetString());
			Assert.Equal("A", last.GetProperty("AdCId").GetString());
			// The view is recorded as opened because OnOpenAd was sent between start and close.
			Assert.True(last.GetProperty("Opened").GetBoolean());
		}
	}
}
