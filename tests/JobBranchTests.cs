// The branches and error paths the jobs rest on, through the example program.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Jobs.ExampleRun;

namespace Jobs
{
	/// <summary>
	/// Drives the example program with typed command scripts (wait, click, key, touch, send,
	/// screen) and checks its screen dumps, log lines and saved prefs on the branches the jobs
	/// depend on. Each test starts from NewHome, may seed prefs with Seed, runs one or more
	/// launches on that home and reads results through Screens, Number, Count, After and Prefs.
	/// Runs whose outcome depends on where doors fall go through Until with a check on the output.
	/// Web-facing cases point the ads config at a file URI written into the home or at a Loopback
	/// server.
	/// </summary>
	public class JobBranchTests
	{
		[Fact]
		public void StartIsIgnoredUntilTheHomeScreenIsPrepared()
		{
			var home = NewHome();
			// The click at 2.5 s comes before the home screen is ready; three seconds later the
			// home screen is still shown and no HUD exists, so the click was dropped, not queued.
			var s = Screens(Run(home, "wait 2.5\nclick Canvas/HomePanel/Start\nwait 3\nscreen\n"));
			Assert.Contains("Canvas/HomePanel/Start/Text: Tap To Start", s[0]);
			Assert.DoesNotContain("GameHUD", s[0]);
			// No round ever began, so the player assets pref was never written.
			Assert.Null(Prefs(home)["PlayerSetting_PlayerAssets"]);
		}

		[Fact]
		public void AColourChangeRestartsTheComboAtOne()
		{
			// a red ball passes red doors at the left (+2, +3, ...), then at the centre the first green door changes its colour
			Func<string, bool> shows = o => o.Contains("oneshot exchange") && Hud(Head(o)).Zip(Hud(Head(o)).Skip(1), (a, b) => b - a).Contains(2);
			// Steering left for 1 s gives seven screens among red doors, then pressing D for 0.6 s
			// moves toward the centre for 40 more screens; shows accepts only a run that has an
			// exchange and, before it, a score step of exactly 2 between two screens.
			var (_, output) = Until(h => Run(h, Boot + Start + "key A 1\n" + string.Concat(Enumerable.Repeat("wait 1\nscreen\n", 7)) + "key D 0.6\n"
				+ string.Concat(Enumerable.Repeat("wait 1\nscreen\n", 40))), shows, 20);
			// Only one colour change may happen, so that the score steps before and after it are
			// split at one point.
			Assert.Equal(1, Count(output, "oneshot exchange"));
			// The first score after the change is one above the last one before it. For example, 9
			// before gives 10 after, a +1 step instead of the next combo value.
			Assert.Equal(Hud(Head(output)).Last() + 1, Hud(output.Substring(Head(output).Length)).First());
		}

		/// <summary>
		/// Everything before the first exchange. IndexOf gives -1 when there is none and Substring
		/// would throw, which is why shows tests Contains first and &amp;&amp; stops there.
		/// </summary>
		static string Head(string output)
		{
			return output.Substring(0, output.IndexOf("oneshot exchange"));
		}

		static int[] Hud(string output)
		{
			// Screens that show no HUD score are skipped, so the array holds only the score values
			// actually seen, in order.
			return Screens(output).Select(s => Number(s, "Canvas/GameHUD/Score")).Where(n => n != null).Select(n => n.Value).ToArray();
		}

		[Fact]
		public void SwitchModeBallFlipsOnATapAtMostEvery10Steps()
		{
			var home = NewHome();
			Seed(home, new { PlayerSetting_CachedPlayerName = "BlueBall" });
			// The Space press only 0.05 s after the previous one is the close pair that the
			// 10-step limit covers; three speedup sounds are expected in all.
			var output = Run(home, Boot + Start + "key Space\nwait 0.5\nkey Space\nwait 0.05\nkey Space\nwait 0.5\nkey A 0.1\n");
			Assert.Equal(3, Count(output, "[audio] oneshot speedup"));
		}

		[Fact]
		public void SkinWhoseTaskIsNotFinishedOnlyClosesAndAFinishedOneUnlocks()
		{
			var home = NewHome();
			// One round played meets the GreenBall task, while StarBall's best-score task stays
			// unmet.
			Seed(home, new { LaunchTimes = 1, PlayerSetting_PlayerAssets = "{\"names\":[\"TotalGamePlayRounds\"],\"values\":[1]}" });
			// The five screens are: StarBall's alert, after its OK, GreenBall's alert, after its
			// Unlock, and after closing the panel.
			var s = Screens(Run(home, Boot + "click Canvas/HomePanel/Ballz\nclick Canvas/SkinPanel/Balls/StarBall\nwait 1\nscreen\nclick Canvas/UnlockAlert/Panel/Confirm\nwait 1\nscreen\n"
				+ "click Canvas/SkinPanel/Balls/GreenBall\nwait 1\nscreen\nclick Canvas/UnlockAlert/Panel/Confirm\nwait 1\nscreen\nclick Canvas/SkinPanel/Close\nscreen\n"));
			Assert.Contains("Canvas/UnlockAlert/Panel/Tips: Reach 500 Best Score to unlock. Yours: 0", s[0]);
			Assert.Contains("Canvas/UnlockAlert/Panel/Confirm/Text: OK", s[0]);
			// OK on an unmet task only closes the alert: the lock stays and RedBall stays
			// selected.
			Assert.DoesNotContain("UnlockAlert", s[1]);
			Assert.Contains("Canvas/SkinPanel/Balls/StarBall/Lock", s[1]);
			Assert.Contains("Canvas/SkinPanel/Balls/RedBall/Selected", s[1]);
			Assert.Contains("Canvas/UnlockAlert/Panel/Tips: Reach 1 Games Played to unlock. Yours: 1", s[2]);
			Assert.Contains("Canvas/UnlockAlert/Panel/Confirm/Text: Unlock", s[2]);
			Assert.DoesNotContain("GreenBall/Lock", s[3]);
			Assert.Contains("Canvas/SkinPanel/Balls/GreenBall/Selected", s[3]);
			// Unlocking the only ready skin clears the Ballz badge.
			Assert.DoesNotContain("Ballz/Badge", s[4]);
			// The unlocked skin is both saved and selected for the next launch.
			Assert.Equal("GreenBall", (string)Prefs(home)["PlayerSetting_UnlockedSkinItems"]);
			Assert.Equal("GreenBall", (string)Prefs(home)["PlayerSetting_CachedPlayerName"]);
		}

		[Fact]
		public void AnEmptyOrMalformedAdsConfigShowsNoAdAndTheGamePlaysOn()
		{
			// One config is empty and one is cut off mid-object; both must behave the same way.
			foreach (var text in new[] { "", "{\"VideoAdContents\":[{\"ContentId\":" })
			{
				var home = NewHome();
				var config = Path.Combine(home, "ads.json");
				File.WriteAllText(config, text);
				// a second launch reads the saved copy
				foreach (var launch in new[] { 1, 2 })
				{
					// Waiting 35 s outlasts the 30-second retry, so each launch gets to log the
					// retry before Start is clicked.
					var output = Run(home, "wait 35\nscreen\n" + Start + "screen\n", adsConfigUrl: new Uri(config).AbsoluteUri);
					var s = Screens(output);
					Assert.Contains("Canvas/HomePanel/Start", s[0]);
					// No video ad line appears anywhere, not only on the screens.
					Assert.DoesNotContain("TordaLinVideoAd", output);
					Assert.Contains("Canvas/GameHUD/Score: 0", s[1]);
					// an empty or malformed download is fetched again after 30 seconds
					Assert.Contains("TordaLin: Retry Download Ads Config", output);
				}
			}
		}

		[Fact]
		public void AFailedMediaDownloadIsRetried()
		{
			using (var web = new Loopback())
			{
				// The first /ad.png request, when before is 0, gets 404; every later request gets
				// 200.
				web.Status = (path, before) => path == "/ad.png" && before == 0 ? 404 : 200;
				web.Body = path => path == "/ad.png" ? JobTests.Png : Encoding.UTF8.GetBytes("video");
				var home = NewHome();
				Run(home, Boot, adsConfigUrl: JobTests.AdsConfig(home, web.Url + "/ad.png", web.Url + "/ad.mp4"));
				// The image is asked for again before the video is fetched, so the retry happens
				// in place and not after the other downloads.
				Assert.Equal(new[] { "/ad.png", "/ad.png", "/ad.mp4" }, web.Asked);
				Assert.Equal(JobTests.Png, File.ReadAllBytes(JobTests.Cache(home, ".png")));
				Assert.Equal("video", File.ReadAllText(JobTests.Cache(home, ".mp4")));
			}
		}

		[Fact]
		public void TheNoAdVersionSkipsTheBannerAndTheAfterGameAdsAndHidesTheButton()
		{
			var home = NewHome();
			Seed(home, new { LaunchTimes = 1, IsNoAdVersion = 1 });
			// Four full rounds, each ended and replayed, give the after-game ad code four chances
			// to run.
			var output = Run(home, Boot + "screen\n" + string.Concat(Enumerable.Repeat(RightRound + "click Canvas/GameOverPanel/Replay\nwait 5\n", 4)));
			Assert.Equal(4, Count(output, "Canvas/GameOverPanel/Score"));
			Assert.DoesNotContain("NoAds", Screens(output)[0]);
			// The pattern covers every kind of ad line that reports shown, banner and interstitial
			// alike.
			Assert.DoesNotMatch(new Regex(@"\[ads\] .*shown"), output);
		}

		[Fact]
		public void APurchaseTheStoreRefusesKeepsTheAds()
		{
			var home = NewHome();
			Seed(home, new { LaunchTimes = 1 });
			var output = Run(home, Boot + "click Canvas/HomePanel/TopButtons/NoAds\nwait 1\nscreen\n");
			// Only the log after the NoAds click is checked, so the purchase lines are tied to
			// that click.
			var purchase = After(output, "click Canvas/HomePanel/TopButtons/NoAds");
			Assert.Contains("[iap] purchase " + GameAppConfig.NoAdInAppProductId + ": PaymentDeclined", purchase);
			Assert.Contains("IAP Purchase Fail:PaymentDeclined", purchase);
			Assert.DoesNotContain("banner closed", output);
			Assert.Contains("Canvas/HomePanel/TopButtons/NoAds", Screens(output)[0]);
			// A pref that was never saved reads as 0, so the check passes whether the flag is
			// missing or written as 0.
			Assert.Equal(0, (int)(Prefs(home)["IsNoAdVersion"] ?? 0));
		}
	}
}
