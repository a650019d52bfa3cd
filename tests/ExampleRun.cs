// Test helper: starts the built example as a child process (a device launch: fresh or given HOME, loopback-only URLs), types commands, returns what the game printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jobs
{
	static class ExampleRun
	{
		public const string Boot = "wait 5\n";
		public const string Start = "click Canvas/HomePanel/Start\nwait 1\n";
		// A round held on one side until the game-over panel shows (left: red doors, the money door, the left block).
		public const string LeftRound = Start + "key A 1\nwait 120\nscreen\n";
		public const string RightRound = Start + "key D 1\nwait 60\nscreen\n";

		static readonly string Root = Path.Combine(Path.GetTempPath(), "job-tests-" + Environment.ProcessId);

		// Removes the homes left by earlier test runs whose process has ended.
		static ExampleRun()
		{
			foreach (var dir in Directory.GetDirectories(Path.GetTempPath(), "job-tests-*"))
			{
				try
				{
					Process.GetProcessById(int.Parse(dir.Substring(dir.LastIndexOf('-') + 1))).Dispose();
				}
				catch (ArgumentException)
				{
					Directory.Delete(dir, true);
				}
			}
		}

		public static string NewHome()
		{
			var home = Path.Combine(Root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			return home;
		}

		// A file of the game's persistent data folder ($HOME/.config/unity3d/<identifier>).
		public static string Data(string home, string file = "PlayerPrefs.json")
		{
			return Path.Combine(home, ".config", "unity3d", GameAppConfig.androidPackageName, file);
		}

		// One launch of the game; without a config URL the ads config is an empty one in the home folder.
		public static string Run(string home, string commands, string dreamloUrl = "http://127.0.0.1:9", string adsConfigUrl = null)
		{
			if (adsConfigUrl == null)
			{
				var empty = Path.Combine(home, "no-ads.json");
				File.WriteAllText(empty, "{}");
				adsConfigUrl = new Uri(empty).AbsoluteUri;
			}
			var dotnet = Environment.ProcessPath;
			var psi = new ProcessStartInfo(dotnet != null && Path.GetFileNameWithoutExtension(dotnet) == "dotnet" ? dotnet : "dotnet")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false
			};
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
			psi.Environment["HOME"] = home;
			psi.Environment["DREAMLO_URL"] = dreamloUrl;
			psi.Environment["ADS_CONFIG_URL"] = adsConfigUrl;
			using (var p = Process.Start(psi))
			{
				var output = p.StandardOutput.ReadToEndAsync();
				var errors = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(commands + "quit\n");
				p.StandardInput.Close();
				if (!p.WaitForExit(120000))
				{
					p.Kill(true);
					Assert.Fail("the example did not quit: " + commands);
				}
				return output.Result + errors.Result;
			}
		}

		// The game is random (which door views come): runs fresh launches until one shows what the test needs.
		public static (string home, string output) Until(Func<string, string> run, Func<string, bool> shows, int tries = 10)
		{
			for (int i = 0; i < tries; i++)
			{
				var home = NewHome();
				var output = run(home);
				if (shows(output))
				{
					return (home, output);
				}
			}
			Assert.Fail("no run of " + tries + " showed it");
			return default;
		}

		// The listings printed by the `screen` commands, in order.
		public static List<string> Screens(string output)
		{
			return output.Split("> screen\n").Skip(1).Select(s => s.IndexOf("\n> ") < 0 ? s : s.Substring(0, s.IndexOf("\n> ") + 1)).ToList();
		}

		// What the game printed for the first typed command that starts with `command`.
		public static string After(string output, string command)
		{
			var s = output.Substring(output.IndexOf("> " + command) + 2);
			return s.IndexOf("\n> ") < 0 ? s : s.Substring(0, s.IndexOf("\n> ") + 1);
		}

		// The first number shown by the text at `path`, or null.
		public static int? Number(string text, string path)
		{
			var m = Regex.Match(text, "^" + Regex.Escape(path) + ": (-?\\d+)$", RegexOptions.Multiline);
			return m.Success ? int.Parse(m.Groups[1].Value) : (int?)null;
		}

		public static int? OverScore(string output)
		{
			return Number(output, "Canvas/GameOverPanel/Score");
		}

		public static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		public static JObject Prefs(string home)
		{
			return JObject.Parse(File.ReadAllText(Data(home)));
		}

		// A numeric item of PlayerAssetsCenter (money, records, rounds) as saved.
		public static int Asset(string home, string name)
		{
			var a = JObject.Parse((string)Prefs(home)["PlayerSetting_PlayerAssets"]);
			var i = a["names"].Values<string>().ToList().IndexOf(name);
			return i < 0 ? 0 : (int)a["values"][i];
		}

		// Saved data as the device holds it before the next launch (merged into PlayerPrefs).
		public static void Seed(string home, object prefs)
		{
			var file = Data(home);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			var all = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
			all.Merge(JObject.FromObject(prefs));
			File.WriteAllText(file, all.ToString());
		}
	}

	// A web server on 127.0.0.1 standing in for the leaderboard service or an ad media host; keeps the paths asked for.
	sealed class Loopback : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly List<string> asked = new List<string>();
		// Status of a request by its path and how many times that path was asked before.
		public Func<string, int, int> Status = (path, before) => 200;
		public Func<string, byte[]> Body = path => new byte[0];
		public string Url { get; private set; }

		public Loopback()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			Task.Run(Serve);
		}

		public List<string> Asked
		{
			get
			{
				lock (asked)
				{
					return asked.ToList();
				}
			}
		}

		async Task Serve()
		{
			while (true)
			{
				HttpListenerContext c;
				try
				{
					c = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				var path = c.Request.Url.AbsolutePath;
				int before;
				lock (asked)
				{
					before = asked.Count(p => p == path);
					asked.Add(path);
				}
				c.Response.StatusCode = Status(path, before);
				var body = c.Response.StatusCode < 400 ? Body(path) : new byte[0];
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
