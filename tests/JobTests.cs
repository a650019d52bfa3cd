// One test for each game job, through the example program as a device would run it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Rules;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Jobs.ExampleRun;

namespace Jobs
{
	/// <summary>
	/// Checks each game job end to end by running the example program on a fresh home with typed
	/// command scripts and reading its screen dumps, logs, prefs and saved files. Launches on one
	/// home build on each other, so prefs and cache from one Run are seen by the next. Runs whose
	/// outcome depends on where doors fall go through Until, which is given a check on the output.
	/// Jobs that no typed command can reach run inside this process through InProcess, which drives
	/// Host directly and resets it afterwards. Web use goes to file URIs or to a Loopback server.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// These image bytes serve as an ad image and are compared byte for byte with what lands in
		/// the cache.
		/// </summary>
		public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

		// A TordaLin config in `dir` with one content (another app's ad) for the startup and default placements.
		public static string AdsConfig(string dir, string image, string video)
		{
			// The config is always named ads.json in dir and overwrites any earlier one.
			var path = Path.Combine(dir, "ads.json");
			// The single content c1 serves both placements, so whichever placement asks gets it.
			// Both URLs go in unescaped, so they must hold no quotes.
			File.WriteAllText(path, "{\"VideoAdContents\":[{\"ContentId\":\"c1\",\"Priority\":1,\"Link\":{\"AndroidPackageId\":\"com.example.other\"},"
				+ "\"LinkButton\":{\"TextTerm\":\"OK\"},\"ImageUrl\":\"" + image + "\",\"VideoUrl\":\"" + video + "\"}],"
				+ "\"Placements\":[{\"PlacementId\":\"Startup\"},{\"PlacementId\":\"Default\"}]}");
			// The program takes a URL, so the path is handed over as a file URI.
			return new Uri(path).AbsoluteUri;
		}

		public static string Cache(string home, string ext)
		{
			// Single throws unless exactly one cached file has that extension, so a test must
			// cache one image and one video, no more.
			return Directory.GetFiles(Path.Combine(home, ".cache", "unity3d", GameAppConfig.androidPackageName, "TordaLinCaches"), "*" + ext).Single();
		}

		[Fact]
		public void LaunchFillsTheLoadingBarOpensTheHomeScreenAndCountsLaunches()
		{
			var home = NewHome();
			// Screens come at 0.3 s, 0.8 s and 4.8 s: two while loading and one after the home
			// screen opens.
			var s = Screens(Run(home, "wait 0.3\nscreen\nwait 0.5\nscreen\nwait 4\nscreen\n"));
			// Reads the slider value from each loading screen with the invariant culture, so the
			// decimal point parses the same on any machine.
			var bar = s.Take(2).Select(x => float.Parse(Regex.Match(x, @"AppEntry/Progress \[slider value=([\d.]+)\]").Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
			// The bar must already have moved, rise between the two screens and not yet be full.
			Assert.True(0 < bar[0] && bar[0] < bar[1] && bar[1] < 1, string.Join(" ", bar));
			Assert.Contains("Canvas/HomePanel/Start/Text: Tap To Start", s[2]);
			Assert.DoesNotContain("AppEntry", s[2]);
			var first = Prefs(home);
			Assert.Equal(1, (int)first["LaunchTimes"]);
			// A second launch on the same home, reading the prefs the first one saved.
			Run(home, "wait 3\n");
			var second = Prefs(home);
			Assert.Equal(2, (int)second["LaunchTimes"]);
			// The first-launch time is written once and kept by later launches.
			Assert.Equal((string)first["FirstLaunchDateTimeTicks"], (string)second["FirstLaunchDateTimeTicks"]);
			// Both launches fall on the same day, so both day counts stay at 1.
			Assert.Equal(1, (int)second["TotalLaunchedDays"]);
			Assert.Equal(1, (int)second["ContinuousLaunchedDays"]);
		}

		[Fact]
		public void FirstLaunchSwitchesSoundOnAndEveryFourthLaunchAsksForARating()
		{
			var early = NewHome();
			// After only 0.3 s the sound setting has not yet been saved, so it is written later in
			// the first launch.
			Run(early, "wait 0.3\n");
			Assert.Null(Prefs(early)["PlayerSetting_MusicVoice"]);
			var home = NewHome();
			// Four launches on one home; only the fourth confirms the alert it expects.
			var runs = Enumerable.Range(1, 4).Select(i => Run(home, "wait 4\nscreen\n" + (i == 4 ? "click Canvas/AlertPanel/Panel/Confirm\n" : ""))).ToList();
			Assert.Contains("[firebase] event FirstLaunch", runs[0]);
			Assert.Contains("Canvas/HomePanel/BottomButtons/SoundOn", runs[0]);
			Assert.Contains("Canvas/HomePanel/BottomButtons/MusicOn", runs[0]);
			Assert.Contains("[audio] play loop bgm", runs[0]);
			Assert.DoesNotContain("FirstLaunch", runs[1]);
			// The first three launches must show no alert at all.
			Assert.All(runs.Take(3), r => Assert.DoesNotContain("Canvas/AlertPanel", r));
			Assert.Contains("Canvas/AlertPanel/Panel/Title: Rate Us", runs[3]);
			// Confirming the rating alert opens the game's own store page.
			Assert.Contains("Android: startActivity Intent { data=market://details?id=" + GameAppConfig.androidPackageName + " }", After(runs[3], "click"));
		}

		[Fact]
		public void HomeScreenShowsTheBannerAndTheSkinsBadgeAfterTheFirstLaunch()
		{
			var home = NewHome();
			var first = Run(home, Boot + "screen\n");
			Assert.Contains("Canvas/HomePanel/TopButtons/NoAds", first);
			// The first launch has no skin badge button, while the NoAds button is already there.
			Assert.DoesNotContain("Canvas/HomePanel/Ballz", first);
			Assert.DoesNotContain("banner shown", first);
			// one round played: the ball skin of that task is ready to unlock
			Seed(home, new { PlayerSetting_PlayerAssets = "{\"names\":[\"TotalGamePlayRounds\"],\"values\":[1]}" });
			var second = Run(home, Boot + "screen\n");
			Assert.Contains("[ads] AdMob banner shown at Bottom", second);
			// Exactly one skin is ready to unlock, so the badge shows 1.
			Assert.Contains("Canvas/HomePanel/Ballz/Badge/Text: 1", second);
			Assert.Contains("Canvas/HomePanel/Start/Text: Tap To Start", second);
		}

		[Fact]
		public void StartLandsTheBallAndRunsItToTheFirstDoorsAtSpeed20()
		{
			var home = NewHome();
			var output = Run(home, Boot + "click Canvas/HomePanel/Start\nwait 3\nscreen\nwait 2.5\nscreen\n");
			var s = Screens(output);
			Assert.Contains("Canvas/GameHUD/Score: 0", s[0]);
			Assert.Contains("Canvas/GameHUD/Money: 0", s[0]);
			Assert.DoesNotContain("HomePanel", s[0]);
			// the first view is 72 ahead of the ball: any view changes the score at the centre or ends the run at a block
			Assert.True(Number(s[1], "Canvas/GameHUD/Score") > 0 || After(output, "wait 2.5").Contains("oneshot crash"), output);
			// Starting a run counts one played round at once, even if it has not ended yet.
			Assert.Equal(1, Asset(home, "TotalGamePlayRounds"));
		}

		[Fact]
		public void KeysAndSwipesSteerTheBall()
		{
			// play builds a runner that steers right after Start and then waits long enough for
			// the run to end, with one screen at the end.
			Func<string, Func<string, string>> play = steer => home => Run(home, Boot + Start + steer + "wait 120\nscreen\n");
			// at the left a red ball passes red doors only (never a colour change); a score that is no multiple of 5 needs colour doors
			foreach (var steer in new[] { "key A 1\n", "touch Began 360 640\ntouch Moved 60 640\ntouch Ended 60 640\n" })
			{
				Until(play(steer), o =>
				{
					// This assertion sits in the check, so it holds for every run the check is
					// given, not only the accepted one.
					Assert.DoesNotContain("oneshot exchange", o);
					// A run with no game-over score gives null, null % 5 is null and null > 0 is
					// false, so such a run is never accepted.
					return OverScore(o) % 5 > 0;
				}, 14);
			}
			// only the right side holds the "?" door that ends a run without the block door's crash
			Until(play("key D 1\n"), o => OverScore(o) != null && !o.Contains("oneshot crash"));
		}

		[Fact]
		public void ColourDoorsAddARisingComboMoneyDoorsAdd10AndMoneyIsKept()
		{
			var (home, output) = Until(h => Run(h, Boot + Start + "key A 1\n" + string.Concat(Enumerable.Repeat("wait 1\nscreen\n", 100))),
				o => OverScore(o) != null && Steps(o, "Score").Length > 1 && Steps(o, "Money").Length > 0, 12);
			// Score steps rise by one each door: three steps must read 2, 3, 4, which is Range(2,
			// 3).
			Assert.Equal(Enumerable.Range(2, Steps(output, "Score").Length), Steps(output, "Score"));
			Assert.All(Steps(output, "Money"), d => Assert.Equal(10, d));
			// All the money collected in the run is saved as player money.
			Assert.Equal(Steps(output, "Money").Sum(), Asset(home, "PlayerMoney"));
		}

		// The changes of a HUD number over the screens.
		static int[] Steps(string output, string hud)
		{
			var v = Screens(output).Select(s => Number(s, "Canvas/GameHUD/" + hud)).Where(n => n != null).Select(n => n.Value).ToList();
			// Pairs each value with the next and drops unchanged pairs. For example, 0, 2, 2, 5
			// gives 2, 0, 3, so the result is [2, 3].
			return v.Zip(v.Skip(1), (a, b) => b - a).Where(d => d != 0).ToArray();
		}

		[Fact]
		public void GameOverShowsThePanelAndReportsANewBest()
		{
			using (var dreamlo = new Loopback())
			{
				// The Dreamlo address is taken from the local server, so its requests can be read
				// back.
				var (home, output) = Until(h => Run(h, Boot + LeftRound, dreamlo.Url), o => OverScore(o) > 0);
				var score = OverScore(output).Value;
				// LeftRound's last screen is the game-over panel.
				var panel = Screens(output).Last();
				Assert.Contains("Canvas/GameOverPanel/Best: " + score, panel);
				Assert.Contains("Canvas/GameOverPanel/NewRecord: New Record!", panel);
				Assert.Contains("oneshot crash", output);
				// The score is added under the placeholder private code that the example config
				// holds.
				Assert.Contains("/YOUR_DREAMLO_PRIVATE_CODE/add/Player/" + score, dreamlo.Asked);
				// The Dreamlo report line logs the board and whether the report went through.
				Assert.Contains("Dreamlo ReportScore " + GameAppConfig.DreamloTopScoreLeaderboardId + ":True", output);
				Assert.Contains("[gpg] ReportScore " + score + " to " + GameAppConfig.TopScoreLeaderboardId, output);
				// On a fresh home one round is the whole history, so best and total both equal its
				// score.
				Assert.Equal(score, Asset(home, "BestScoreRecord"));
				Assert.Equal(score, Asset(home, "PlayerTotalScore"));
			}
		}

		[Fact]
		public void ReplaySavesTheShareImageAndReloadsAFreshHomeScreen()
		{
			var (home, output) = Until(h => Run(h, Boot + LeftRound + "click Canvas/GameOverPanel/Replay\nscreen\nwait 5\nscreen\n"), o => OverScore(o) > 0);
			var s = Screens(output);
			// Right after Replay the panel keeps its score but hides its buttons.
			Assert.Contains("Canvas/GameOverPanel/Score", s[1]);
			Assert.DoesNotContain("GameOverPanel/Replay", s[1]);
			Assert.DoesNotContain("GameOverPanel/Share", s[1]);
			Assert.Contains("Canvas/HomePanel/Start/Text: Tap To Start", s[2]);
			Assert.DoesNotContain("GameOverPanel", s[2]);
			Assert.DoesNotContain("GameHUD", s[2]);
			// The share image must start with the PNG signature bytes.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(Data(home, "DefaultShareImage.png")).Take(4));
		}

		[Fact]
		public void ShareSendsTheScoreTextAndImageAndRewardsANewRecordOnce()
		{
			// Share is clicked twice in the first round and once more after a second round, whose
			// game-over screen must still offer Share.
			var (home, output) = Until(h => Run(h, Boot + LeftRound + "click Canvas/GameOverPanel/Share\nwait 1\nscreen\nclick Canvas/GameOverPanel/Share\nwait 1\n"
				+ "click Canvas/GameOverPanel/Replay\nwait 5\n" + RightRound + "click Canvas/GameOverPanel/Share\n"), o => OverScore(o) > 0 && Screens(o).Last().Contains("GameOverPanel/Share"));
			var s = Screens(output);
			// s[0] is the game-over screen LeftRound ends on, before any share, and it shows the
			// reward mark.
			Assert.Contains("Canvas/GameOverPanel/Share/Reward", s[0]);
			Assert.DoesNotContain("Share/Reward", s[1]);
			var first = After(output, "click Canvas/GameOverPanel/Share");
			Assert.Contains("action=android.intent.action.CHOOSER", first);
			Assert.Contains("type=text/plain", first);
			Assert.Contains("I scored " + OverScore(output) + " in Color Ball Road! Can you beat it? iOS: " + GameAppConfig.iOSLink + " Android: " + GameAppConfig.GooglePlayLink, first);
			// Two shares before Replay give only one coin sound, so the record reward is paid
			// once.
			Assert.Equal(1, Count(output.Substring(0, output.IndexOf("> click Canvas/GameOverPanel/Replay")), "oneshot coins"));
			// Only the share after the second round sends the saved image file.
			var last = output.Substring(output.LastIndexOf("> click Canvas/GameOverPanel/Share"));
			Assert.Contains("type=image/png", last);
			Assert.Contains(Data(home, "DefaultShareImage.png"), last);
		}

		[Fact]
		public void RateOpensTheStorePageRewardsOnceAndIsKept()
		{
			// A run counts only once the rate reward mark was shown, so there is a reward to take.
			var (home, output) = Until(h => Run(h, Boot + LeftRound + "click Canvas/GameOverPanel/Rate\nwait 3\nscreen\nclick Canvas/GameOverPanel/Rate\nwait 3\n"),
				o => o.Contains("Canvas/GameOverPanel/Rate/Reward"));
			// Both clicks open the store page, but coins come only once.
			Assert.Equal(2, Count(output, "Android: startActivity Intent { data=market://details?id=" + GameAppConfig.androidPackageName + " }"));
			Assert.Equal(1, Count(output, "oneshot coins"));
			Assert.DoesNotContain("Rate/Reward", Screens(output)[1]);
			// The rated flag is saved, so later game-over screens drop the reward.
			Assert.Equal(1, (int)Prefs(home)["PlayerSetting_Rated"]);
			// the next launch is a fourth one: no rating alert, no rate reward
			Seed(home, new { LaunchTimes = 3 });
			// LaunchTimes 3 makes this the fourth launch, which would normally ask for a rating.
			var next = Run(home, Boot + "screen\n" + RightRound);
			Assert.DoesNotContain("Canvas/AlertPanel", next);
			Assert.Contains("Canvas/GameOverPanel/Rate/Text", next);
			Assert.DoesNotContain("Rate/Reward", next);
		}

		[Fact]
		public void RankShowsTheReportedScore()
		{
			var (_, output) = Until(h => Run(h, Boot + LeftRound + "click Canvas/GameOverPanel/Rank\n"), o => OverScore(o) > 0);
			// The leaderboard UI is logged as board=best pairs, so the reported score appears
			// under the top-score board.
			Assert.Contains("[gpg] leaderboards: " + GameAppConfig.TopScoreLeaderboardId + "=" + OverScore(output), After(output, "click Canvas/GameOverPanel/Rank"));
		}

		[Fact]
		public void SkinsPanelSwapsToAFreeSkinAndALockedOneOpensTheUnlockAlert()
		{
			var home = NewHome();
			// A short first launch, so that the panel opens on a later launch.
			Run(home, "wait 2\n");
			// One screen after opening the panel, one after picking BlueBall and the locked
			// NightStage, and one after closing both.
			var s = Screens(Run(home, Boot + "click Canvas/HomePanel/Ballz\nscreen\nclick Canvas/SkinPanel/Balls/BlueBall\nclick Canvas/SkinPanel/Stages/NightStage\nwait 1\nscreen\n"
				+ "click Canvas/UnlockAlert/Panel/Confirm\nwait 1\nclick Canvas/SkinPanel/Close\nscreen\n"));
			Assert.Contains("Canvas/SkinPanel/Balls/RedBall/Selected", s[0]);
			Assert.Contains("Canvas/SkinPanel/Balls/StarBall/Lock", s[0]);
			Assert.Contains("Canvas/SkinPanel/Stages/NightStage/Lock", s[0]);
			Assert.Contains("Canvas/SkinPanel/Balls/BlueBall/Selected", s[1]);
			Assert.DoesNotContain("RedBall/Selected", s[1]);
			// The locked stage is not chosen, so DayStage stays selected.
			Assert.Contains("Canvas/SkinPanel/Stages/DayStage/Selected", s[1]);
			Assert.Contains("Canvas/UnlockAlert/Panel/Title: Unlock Skin", s[1]);
			// The tip states the unmet goal together with the player's current value.
			Assert.Contains("Canvas/UnlockAlert/Panel/Tips: Reach 100 Money to unlock. Yours: 0", s[1]);
			Assert.Contains("Canvas/UnlockAlert/Panel/Item/NightStage(Clone)", s[1]);
			Assert.DoesNotContain("SkinPanel", s[2]);
			Assert.DoesNotContain("UnlockAlert", s[2]);
			Assert.Equal("BlueBall", (string)Prefs(home)["PlayerSetting_CachedPlayerName"]);
			Assert.Equal("DayStage", (string)Prefs(home)["PlayerSetting_CachedStageName"]);
		}

		[Fact]
		public void SoundButtonsToggleAndSwapAndTheChoiceIsKept()
		{
			var home = NewHome();
			var output = Run(home, Boot + "click Canvas/HomePanel/BottomButtons/SoundOn\nscreen\nclick Canvas/HomePanel/BottomButtons/MusicOn\nscreen\n"
				+ "click Canvas/HomePanel/BottomButtons/SoundOff\n");
			var s = Screens(output);
			Assert.Contains("Canvas/HomePanel/BottomButtons/SoundOff", s[0]);
			Assert.DoesNotContain("BottomButtons/SoundOn", s[0]);
			// The click that switches sound off makes no click sound.
			Assert.DoesNotContain("oneshot click", After(output, "click Canvas/HomePanel/BottomButtons/SoundOn"));
			Assert.Contains("[audio] stop bgm", After(output, "click Canvas/HomePanel/BottomButtons/MusicOn"));
			Assert.Contains("Canvas/HomePanel/BottomButtons/MusicOff", s[1]);
			Assert.DoesNotContain("BottomButtons/MusicOn", s[1]);
			// Switching sound back on plays the click sound.
			Assert.Contains("oneshot click", After(output, "click Canvas/HomePanel/BottomButtons/SoundOff"));
			// A new launch must keep music off and sound on.
			var next = Run(home, Boot + "screen\n" + "click Canvas/HomePanel/Start\n");
			Assert.Contains("Canvas/HomePanel/BottomButtons/MusicOff", next);
			Assert.Contains("Canvas/HomePanel/BottomButtons/SoundOn", next);
			// With music off, no bgm line appears at all, from start to the first click.
			Assert.DoesNotContain("bgm", next);
			Assert.Contains("oneshot click", After(next, "click Canvas/HomePanel/Start"));
		}

		[Fact]
		public void PauseFreezesTheRunAndResumeGoesOn()
		{
			// After 20 paused seconds nothing has moved; after resuming, steering right for 60 s
			// ends the run.
			var s = Screens(Run(NewHome(), Boot + Start + "send Game PauseGame\nwait 20\nscreen\nsend Game ResumeGame\nkey D 1\nwait 60\nscreen\n"));
			Assert.Contains("Canvas/GameHUD/Score: 0", s[0]);
			Assert.Contains("Canvas/GameHUD/Money: 0", s[0]);
			Assert.DoesNotContain("GameOverPanel", s[0]);
			Assert.Contains("Canvas/GameOverPanel/Score", s[1]);
		}

		[Fact]
		public void AnInterstitialFollowsTheFourthRoundOfALaterLaunchAndMutesTheMusic()
		{
			var home = NewHome();
			// A short first launch, so that the rounds below fall on a later launch.
			Run(home, "wait 2\n");
			var rounds = Run(home, Boot + string.Concat(Enumerable.Repeat(RightRound + "click Canvas/GameOverPanel/Replay\nwait 5\n", 4)))
				.Split("> click Canvas/GameOverPanel/Replay");
			Assert.Equal(5, rounds.Length);
			Assert.All(rounds.Take(3), r => Assert.DoesNotContain("interstitial", r));
			var ad = rounds[3].Substring(rounds[3].IndexOf("[ads] AdMob interstitial shown (admob-interstitial-android)"));
			var mute = ad.IndexOf("[audio] mute bgm");
			var closed = ad.IndexOf("[ads] AdMob interstitial closed");
			// Requiring 0 < mute means the mute comes after the shown line, then the close, then
			// the unmute.
			Assert.True(0 < mute && mute < closed && closed < ad.IndexOf("[audio] unmute bgm"), ad);
		}

		[Fact]
		public void TordaLinDownloadsItsMediaAndShowsTheStartupVideoAdWithCountdownSoundAndLink()
		{
			// A fresh home serves only as the folder that holds the ad media files.
			var web = NewHome();
			File.WriteAllBytes(Path.Combine(web, "ad.png"), Png);
			File.WriteAllText(Path.Combine(web, "ad.mp4"), "video");
			var config = AdsConfig(web, new Uri(Path.Combine(web, "ad.png")).AbsoluteUri, new Uri(Path.Combine(web, "ad.mp4")).AbsoluteUri);
			var home = NewHome();
			// The first launch only downloads the media into the cache.
			Run(home, Boot, adsConfigUrl: config);
			Assert.Equal(Png, File.ReadAllBytes(Cache(home, ".png")));
			Assert.Equal("video", File.ReadAllText(Cache(home, ".mp4")));
			// the next launch shows it from the cache
			var output = Run(home, "wait 1.9\nscreen\nclick TordaLinVideoAd/Panel/Close\n" + string.Concat(Enumerable.Repeat("wait 0.5\nscreen\n", 7))
				+ "click TordaLinVideoAd/Panel/Sound\nscreen\nclick TordaLinVideoAd/Panel/Link\nwait 1\nscreen\n", adsConfigUrl: config);
			var s = Screens(output);
			Assert.Contains("TordaLinVideoAd/Panel/Image [image", s[0]);
			Assert.Contains("TordaLinVideoAd/Panel/Link/Text: OK", s[0]);
			// Close cannot be clicked while the countdown runs.
			Assert.Contains("error: no active interactable button TordaLinVideoAd/Panel/Close", output);
			// The countdown values are collected from the first eight screens, with repeats
			// removed.
			var countdown = s.Take(8).Select(x => Number(x, "TordaLinVideoAd/Panel/Close/Timing")).Where(n => n != null).Distinct();
			Assert.Equal(new int?[] { 3, 2, 1 }, countdown);
			Assert.Contains("TordaLinVideoAd/Panel/Close/Mark", s[7]);
			Assert.Contains("[video] play " + Cache(home, ".mp4"), output);
			Assert.Contains("TordaLinVideoAd/Panel/Sound/On", s[7]);
			// s[8] follows the Sound click, which turns the sound off.
			Assert.Contains("TordaLinVideoAd/Panel/Sound/Off", s[8]);
			Assert.DoesNotContain("Sound/On", s[8]);
			var link = output.Substring(output.IndexOf("> click TordaLinVideoAd/Panel/Link"));
			Assert.Contains("[firebase] event TordaLin_OnOpenAd Placement=Startup AdContent=c1", link);
			Assert.Contains("Android: startActivity Intent { data=market://details?id=com.example.other }", link);
			Assert.Contains("[ads] AdMob banner shown", link);
			// s[9] follows the Link click and one second, by which time the ad is gone.
			Assert.DoesNotContain("TordaLinVideoAd", s[9]);
			// One view record is saved with placement, content and whether it was opened.
			var view = JObject.Parse(File.ReadAllText(Data(home, "TordaLinShowGithubVideoRecord.json")))["Records"].Single();
			Assert.Equal("Startup c1 True", view["PId"] + " " + view["AdCId"] + " " + view["Opened"]);
		}

		// The local-ad and no-ads purchase jobs need calls that no typed command makes (a video network without fill, the store's purchase callback):
		// they run the example's scenes in this process, set up as Program does, on a second launch.
		static void InProcess(Action<StringWriter> test)
		{
			// The console writer is kept so that the finally block can put it back.
			var stdout = Console.Out;
			var output = new StringWriter();
			try
			{
				var dir = Fx.Fresh();
				// An empty JSON object as ads config gives the ads code a file with no contents.
				File.WriteAllText(Path.Combine(dir, "no-ads.json"), "{}");
				Environment.SetEnvironmentVariable("ADS_CONFIG_URL", new Uri(Path.Combine(dir, "no-ads.json")).AbsoluteUri);
				// Dreamlo is pointed at a local address.
				Environment.SetEnvironmentVariable("DREAMLO_URL", "http://127.0.0.1:9");
				Host.Identifier = GameAppConfig.androidPackageName;
				// Set before the first scene loads, so the launch reads it.
				PlayerPrefs.SetInt("LaunchTimes", 1);
				// Output is redirected before the scenes start, so every log line lands in output.
				Console.SetOut(output);
				Scenes.Register();
				Host.LoadFirstScene("AppEntry");
				// Five seconds of game time bring the launch to its home screen before the test
				// runs.
				Host.RunSeconds(5);
				test(output);
			}
			finally
			{
				// Runs even when an assertion throws, so the console and the Host are restored for
				// later tests.
				Console.SetOut(stdout);
				Host.Reset();
			}
		}

		static string Since(StringWriter output, ref int from)
		{
			var s = output.ToString();
			var part = s.Substring(from);
			from = s.Length;
			return part;
		}

		[Fact]
		public void LocalAdShowsEachEntryOnceAndAClickOpensItsPageWithAReward()
		{
			int rewards = 0;
			// The reward event is static, so rewards are counted here and the handler is removed
			// in finally.
			LocalAd.OnAdClosed reward = () => rewards++;
			LocalAd.onAdReward += reward;
			try
			{
				InProcess(output =>
				{
					// Starting from the current length leaves out the launch's own output.
					int from = output.ToString().Length;
					Assert.True(AdManager.Instance.ShowLocalAd());
					Host.RunFrames(1);
					Assert.Contains("Canvas/LocalAdPanel(Clone)/Image [image", string.Join("\n", Host.ScreenLines()));
					Assert.True(Host.Click("Canvas/LocalAdPanel(Clone)/Image"));
					Host.RunFrames(1);
					var opened = Since(output, ref from);
					// Either Android entry may come first, so either the store page or the web
					// page is accepted.
					Assert.True(opened.Contains("Android: startActivity Intent { data=market://details?id=com.example.otherballgame }")
						|| opened.Contains("[OpenURL] https://example.com/games"), opened);
					// A click on the image pays exactly one reward.
					Assert.Equal(1, rewards);
					Assert.DoesNotContain(Host.ScreenLines(), l => l.Contains("LocalAdPanel"));
					// the other Android entry, closed without a click: no reward; the iOS-only entry never shows
					Assert.True(AdManager.Instance.ShowLocalAd());
					Host.RunFrames(1);
					Assert.True(Host.Click("Canvas/LocalAdPanel(Clone)/Close"));
					Host.RunFrames(1);
					Assert.Equal(1, rewards);
					// Both Android entries have shown, so a third call finds nothing to show.
					Assert.False(AdManager.Instance.ShowLocalAd());
				});
			}
			finally
			{
				LocalAd.onAdReward -= reward;
			}
		}

		[Fact]
		public void ACompletedNoAdsPurchaseHidesTheButtonsAndClosesTheBanner()
		{
			InProcess(output =>
			{
				// Starting at 0 includes the launch, whose banner must already be shown.
				int from = 0;
				Assert.Contains("[ads] AdMob banner shown", Since(output, ref from));
				Assert.Contains(Host.ScreenLines(), l => l.StartsWith("Canvas/HomePanel/TopButtons/NoAds"));
				var product = new Product(new ProductDefinition(GameAppConfig.NoAdInAppProductId));
				foreach (var listener in UnityEngine.Object.FindObjectsOfType<InAppPurchaseNoAds>())
				{
					listener.onPurchaseComplete.Invoke(product);
				}
				// The banner closes within the Invoke call itself, before any frame runs.
				Assert.Contains("[ads] AdMob banner closed", Since(output, ref from));
				// One second of frames lets the screen drop the NoAds buttons before checking.
				Host.RunSeconds(1);
				Assert.True(AdManager.IsNoAdVersion);
				Assert.DoesNotContain(Host.ScreenLines(), l => l.Contains("NoAds"));
			});
		}
	}
}
