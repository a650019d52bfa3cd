// The game's rules that need no scene: insert-ad slots and the hub, launch day counters, the warehouse, skin tasks, native messages, the web-portal rank list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rules
{
	/// <summary>
	/// Checks game rules against a simulated host with no scene loaded: the ad hub, music muting,
	/// launch counters, the warehouse, skin tasks, native message routing and the rank list. Each
	/// test starts with Fx.Fresh(), builds the objects it needs, advances time through
	/// Host.RunFrames or Host.RunSeconds, then asserts on the resulting state. Ads() places every
	/// ad component on one object inside Fx.Scene and returns AdManager.Instance, so tests reach
	/// each network through the manager. Flags such as AdManager.IsNoAdVersion and the try-show
	/// counter are static, so a test that sets them reasons from their current values.
	/// </summary>
	public class RuleTests
	{
		// An AdManager as the prefab holds it: AdMob with an interstitial only, Vungle (loads at once), Heyzap (off unless asked), the hub.
		static AdManager Ads(int videoIntervalSec, bool heyzap = false)
		{
			Fx.Fresh();
			Fx.Scene(() =>
			{
				var a = new GameObject("AdManager");
				a.AddComponent<AdManager>();
				var admob = a.AddComponent<AdMobScript>();
				// AdMob gets only the interstitial placement "I", and requestVideoAd is off, so
				// normal videos come from Vungle or Heyzap.
				admob.androidConfig = new AdmobConfig { interstitialPlacement = "I" };
				admob.requestVideoAd = false;
				a.AddComponent<VungleScript>().androidConfig = new VungleScript.VungleConfig { normalVideoAdPlacement = "N", rewardVideoAdPlacement = "R" };
				a.AddComponent<HeyzapAdsScript>().IsHeyzapAdsEnabled = heyzap;
				// Interval in seconds. With 0 the hub may play a normal video on every call;
				// NormalVideoWaitsItsInterval uses 60.
				a.AddComponent<InsertTypeAdHub>().normalVideoAdIntervalSec = videoIntervalSec;
			});
			// Three frames let the components run their start-up before AdManager.Instance is
			// read.
			Host.RunFrames(3);
			return AdManager.Instance;
		}

		// The counter is static: each step reasons from its value. A slot first fails (no-ad version) and stays, then shows.
		[Fact]
		public void InsertAdSlotsTryVideoOrInterstitialFirstAndAreRetried()
		{
			// A zero interval keeps the hub's time gate from refusing a video, so only the slot
			// rule decides.
			var ads = Ads(0);
			var admob = ads.GetAdmob();
			for (int k = 0; k < 6; k++)
			{
				int n = ads.GetTryShowInsertAdTimes();
				// Every third attempt is a slot: counters 0, 3 and 6 show an ad; 1, 2, 4 and 5
				// return false.
				bool slot = n % 3 == 0;
				if (slot)
				{
					// A refused no-ad attempt leaves the counter unchanged, so the same slot is
					// tried again right after.
					AdManager.IsNoAdVersion = true;
					Assert.False(ads.ShowNormalInsertAd());
					Assert.Equal(n, ads.GetTryShowInsertAdTimes());
					AdManager.IsNoAdVersion = false;
				}
				Assert.Equal(slot, ads.ShowNormalInsertAd());
				// Slots alternate. At counter 0 the Vungle normal video plays and is used up; at 3
				// the AdMob interstitial plays instead. The pattern repeats every 6.
				Assert.Equal(n % 6 == 0, !Vungle.isAdvertAvailable("N"));
				Assert.Equal(slot && n % 6 != 0, !admob.interstitial.IsLoaded());
				// The counter grows by one on every normal call, whether it showed an ad or not.
				Assert.Equal(n + 1, ads.GetTryShowInsertAdTimes());
				// The wait lets the Vungle video come back. RequestInterstitial then reloads the
				// interstitial, so both are ready for the next slot.
				Host.RunSeconds(1.5f);
				admob.RequestInterstitial();
			}
		}

		[Fact]
		public void NormalVideoWaitsItsInterval()
		{
			var hub = Ads(60).GetInsertTypeAdHub();
			// The first play is allowed at once. After 1.5 s the video is loaded again, yet a
			// second play is refused because 60 s have not passed. Passing false lets it play
			// anyway.
			Assert.True(hub.PlayNormalAdVideo());
			Host.RunSeconds(1.5f);
			Assert.True(Vungle.isAdvertAvailable("N"));
			Assert.False(hub.PlayNormalAdVideo());
			Assert.True(hub.PlayNormalAdVideo(false));
		}

		[Fact]
		public void NoAdVersionPlaysNoNormalVideo()
		{
			var hub = Ads(0).GetInsertTypeAdHub();
			int shown = 0;
			hub.onInsertTypeAdShown += (sender, ad) => shown++;
			AdManager.IsNoAdVersion = true;
			// The no-ad version refuses, leaves the Vungle video loaded and raises no shown event.
			Assert.False(hub.PlayNormalAdVideo());
			Assert.True(Vungle.isAdvertAvailable("N"));
			Assert.Equal(0, shown);
		}

		// While the one network's video shows, no other network nor a local ad can play: nothing shows, so no "shown" event mutes the music.
		[Fact]
		public void NoVideoAtAllRaisesNoShownEvent()
		{
			var hub = Ads(0).GetInsertTypeAdHub();
			int shown = 0;
			hub.onInsertTypeAdShown += (sender, ad) => shown++;
			// The first play uses up the only loaded video. The second finds nothing and returns
			// false without raising a second shown event.
			Assert.True(hub.PlayNormalAdVideo());
			Assert.False(hub.PlayNormalAdVideo());
			Assert.Equal(1, shown);
		}

		// With Vungle gone and no TordaLin, the hub has a video only from Heyzap, whose video start is followed by a video close.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void WithoutVungleTheHubPlaysHeyzapWhenOnToItsVideoClose(bool heyzap)
		{
			var ads = Ads(0, heyzap);
			// Unity runs Destroy at the end of the frame, so one frame must pass before the hub
			// stops seeing Vungle.
			UnityEngine.Object.Destroy(ads.GetVungle());
			Host.RunFrames(1);
			var hub = ads.GetInsertTypeAdHub();
			int started = 0, closed = 0;
			hub.onVideoAdStarted += (sender, ad) => started++;
			hub.onVideoAdClosed += (sender, ad) => closed++;
			// Only an enabled Heyzap gives the hub a video. The wait then lets both its start and
			// close events arrive.
			Assert.Equal(heyzap, hub.IsVideoLoaded);
			Assert.Equal(heyzap, hub.PlayRewardAdVideo());
			Host.RunSeconds(1.5f);
			Assert.Equal(heyzap ? 1 : 0, started);
			Assert.Equal(heyzap ? 1 : 0, closed);
		}

		// A sound effect leaves the music as it was, muted while an ad shows.
		[Fact]
		public void AnEffectLeavesMutedMusicMuted()
		{
			Fx.Fresh();
			AudioManager.Init();
			AudioManager.SoundVolume = 1;
			AudioManager.MusicVolume = 1;
			AudioManager.PlayBGM(new AudioClip("bgm", 60f));
			AudioManager.MuteBGM();
			AudioManager.PlayEffect(new AudioClip("click", 0.2f));
			// The test reads the manager's second AudioSource as the music source and expects it
			// to stay muted after the effect.
			Assert.True(AudioManager.Instance.GetComponents<AudioSource>()[1].mute);
		}

		static void Launch()
		{
			// One frame runs the entry component's start-up, which updates the launch counters.
			new GameObject("GameEntry", typeof(BTGameDelegate));
			Host.RunFrames(1);
		}

		[Fact]
		public void FirstLaunchStartsTheCounters()
		{
			Fx.Fresh();
			Launch();
			Assert.Equal(1, GameInfo.LaunchTimes);
			Assert.Equal(1, GameInfo.TotalLaunchedDays);
			Assert.Equal(1, GameInfo.ContinuousLaunchedDays);
			Assert.Equal(DateTime.Today, GameInfo.FirstLaunchDateTime.Date);
		}

		// A new calendar day counts; only the next day counts as continuous.
		[Theory]
		[InlineData(0, 5, 2)]
		[InlineData(1, 6, 3)]
		[InlineData(2, 6, 2)]
		public void LaterLaunchCountsDays(int daysSinceLast, int totalDays, int continuousDays)
		{
			Fx.Fresh();
			GameInfo.LaunchTimes = 3;
			GameInfo.TotalLaunchedDays = 5;
			GameInfo.ContinuousLaunchedDays = 2;
			// Worked cases: 0 days leaves the total at 5 and the streak at 2. 1 day raises them to
			// 6 and 3. 2 days raises the total to 6 but leaves the streak at 2. LaunchTimes grows
			// by one every time.
			GameInfo.LastLaunchDateTime = DateTime.Now.AddDays(-daysSinceLast);
			Launch();
			Assert.Equal(4, GameInfo.LaunchTimes);
			Assert.Equal(totalDays, GameInfo.TotalLaunchedDays);
			Assert.Equal(continuousDays, GameInfo.ContinuousLaunchedDays);
			Assert.Equal(DateTime.Today, GameInfo.LastLaunchDateTime.Date);
		}

		[Fact]
		public void BestScoreOnlyGrowsAndIsKept()
		{
			var dir = Fx.Fresh();
			PlayerWarehouse.BestScoreRecord = 10;
			// A lower value is ignored, so the record stays 10.
			PlayerWarehouse.BestScoreRecord = 4;
			Assert.Equal(10, PlayerWarehouse.BestScoreRecord);
			PlayerWarehouse.BestScoreRecord = 12;
			// Pointing the host at the same folder and re-running Init reads 12 back from storage.
			Host.PersistentDataPath = dir;
			PlayerAssetsCenter.Init();
			Assert.Equal(12, PlayerWarehouse.BestScoreRecord);
		}

		[Fact]
		public void UnlockedSkinsAreReadFromEitherSeparatorAndSaved()
		{
			Fx.Fresh();
			// The stored list mixes ';' and ',' separators; both are read.
			PlayerSettingRW.SetPlayerValue("UnlockedSkinItems", "a;b,c");
			Assert.True(PlayerWarehouse.IsSkinUnlocked("c"));
			Assert.False(PlayerWarehouse.IsSkinUnlocked("d"));
			PlayerWarehouse.UnlockItemSkin("d");
			// After an unlock, the list is saved with ';' alone, so splitting on ';' yields all
			// four names.
			var saved = new HashSet<string>(PlayerSettingRW.GetPlayerString("UnlockedSkinItems").Split(';'));
			Assert.Equal(new HashSet<string> { "a", "b", "c", "d" }, saved);
		}

		[Fact]
		public void OnlyLockedSkinsWithTheirTaskDoneAreReadyToUnlock()
		{
			Fx.Fresh();
			PlayerAssetsCenter.SetPlayerItem("PlayerMoney", 50);
			PlayerWarehouse.UnlockItemSkin("Owned");
			GameSkinItemBase[] skins = null;
			Host.MakePrefab(() =>
			{
				var g = new GameObject("Skins");
				skins = new[] { Skin(g, "Free", "", 0), Skin(g, "Done", "PlayerMoney", 50), Skin(g, "NotYet", "PlayerMoney", 51), Skin(g, "Owned", "PlayerMoney", 10) };
				return g;
			});
			// With 50 money: Free has no task item, Done meets 50 exactly, NotYet needs 51, and
			// Owned is already unlocked. That leaves only Done.
			Assert.Equal(new[] { skins[1] }, SkinValueTaskFinishedChecker.GetValueTaskFinishedSkins(skins));
		}

		static GameSkinItemBase Skin(GameObject g, string name, string item, int target)
		{
			var s = g.AddComponent<GameSkinItemBase>();
			// The prefab's name is what the unlock check matches, as the Owned case shows.
			s.skinPrefab = new GameObject(name);
			s.valueTaskItemName = item;
			s.valueTaskTarget = target;
			return s;
		}

		[Theory]
		[InlineData("OnLoadAppProductFailed", IOSStoreKit.ProductViewControllerEvent.LoadFailed)]
		[InlineData("OnLoadAppProductSuccess", IOSStoreKit.ProductViewControllerEvent.LoadSuccess)]
		[InlineData("OnShowAppProductVCSuccess", IOSStoreKit.ProductViewControllerEvent.Presented)]
		[InlineData("OnAppProductVCDismissed", IOSStoreKit.ProductViewControllerEvent.Dismissed)]
		[InlineData("OnAppProductVCUnsupported", IOSStoreKit.ProductViewControllerEvent.Unsupport)]
		public void NativeMessageReachesStoreKit(string messageName, IOSStoreKit.ProductViewControllerEvent e)
		{
			Fx.Fresh();
			UNotificationCenter.Init();
			UNotificationCenter.AddUMessageReceiver<IOSStoreKitUMessageReceiver>();
			var got = new List<string>();
			IOSStoreKit.OnProductViewControllerEvent h = (ev, appId) => got.Add(ev + " " + appId);
			IOSStoreKit.onProductViewControllerEvent += h;
			try
			{
				var center = UNotificationCenter.Instance.gameObject;
				// Unity's SendMessage runs the receiver at once. The unknown name must add nothing
				// to got; only the mapped name adds its event and the appId.
				center.SendMessage("OnUnityMessageReceive", "{\"messageName\":\"NoSuchMessage\",\"appId\":\"1\"}");
				center.SendMessage("OnUnityMessageReceive", "{\"messageName\":\"" + messageName + "\",\"appId\":\"12345\"}");
			}
			finally
			{
				// The event is static, so the handler is removed even if a send throws.
				IOSStoreKit.onProductViewControllerEvent -= h;
			}
			Assert.Equal(new[] { e + " 12345" }, got);
		}

		[Theory]
		[InlineData("{\"code\":10000,\"data\":[{\"rank\":1,\"score\":50},{\"rank\":2,\"score\":30}]}", "Score:50,Rank:1\nScore:30,Rank:2\n")]
		[InlineData("{\"code\":500,\"message\":\"busy\"}", "Fail To Load Data")]
		[InlineData("{\"code\":10000,\"data\":[]}", "No Data")]
		public void RankListFromThePagesJson(string json, string shown)
		{
			Fx.Fresh();
			var text = new GameObject("Rank", typeof(Text)).GetComponent<Text>();
			text.gameObject.AddComponent<LeaderboardPanel4399>().rankListText = text;
			Host.RunFrames(1);
			// After one frame the panel shows its loading text before any answer arrives.
			Assert.Equal("Loading...", text.text);
			// The page answers through the bridge object, which removes itself at the end of its first frame in this build.
			var bridge = new GameObject("Game4399Bridge", typeof(Game4399Bridge)).GetComponent<Game4399Bridge>();
			bridge.SendMessage("FromH5GetRankCallback", json);
			// A second answer in the same frame must not change the text. The expected output
			// comes from the first JSON only.
			bridge.SendMessage("FromH5GetRankCallback", "{\"code\":10000,\"data\":[{\"rank\":9,\"score\":1}]}");
			Host.RunFrames(1);
			// Unity's bool conversion is false for a destroyed object. Expected output: code 10000
			// lists one line per entry, each ending in a newline; any other code shows the failure
			// text; an empty data array shows "No Data".
			Assert.False(bridge);
			Assert.Equal(shown, text.text);
		}
	}
}
