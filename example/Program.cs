// The player: sets up the engine stand-in, loads AppEntry and plays typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start(Environment.GetEnvironmentVariable("HOME") ?? ".");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null && Command(line))
		{
		}
		return 0;
	}

	// Runs one typed command (echoed as "> command"); false on quit.
	public static bool Command(string line)
	{
		var a = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
		{
			return true;
		}
		Console.WriteLine("> " + line.Trim());
		if (a[0] == "quit")
		{
			return false;
		}
		try
		{
			Run(a);
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	// A fresh engine with Unity's Linux player folders under home, the scenes and prefabs registered, AppEntry loaded.
	public static void Start(string home)
	{
		Host.Reset();
		var id = GameAppConfig.androidPackageName;
		Host.Identifier = id;
		Host.PersistentDataPath = Path.Combine(home, ".config", "unity3d", id);
		Host.TemporaryCachePath = Path.Combine(home, ".cache", "unity3d", id);
		Directory.CreateDirectory(Host.PersistentDataPath);
		Directory.CreateDirectory(Host.TemporaryCachePath);
		Scenes.Register();
		Host.LoadFirstScene("AppEntry");
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "wait":
				Host.RunSeconds(Num(a[1]));
				break;
			case "key":
				// Held from the next frame for the given time (default one frame), then released in one more frame.
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
				Host.KeyDown(key);
				if (a.Length > 2)
				{
					Host.RunSeconds(Num(a[2]));
				}
				else
				{
					Host.RunFrames(1);
				}
				Host.KeyUp(key);
				Host.RunFrames(1);
				break;
			case "touch":
				var phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), a[1], true);
				Host.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(Num(a[2]), Num(a[3])) });
				Host.RunFrames(1);
				break;
			case "click":
				if (!Host.Click(a[1]))
				{
					Console.WriteLine("error: no active interactable button " + a[1]);
				}
				break;
			case "send":
				// UnitySendMessage: the object by name or path, the method with a string argument when given.
				var target = Host.FindPath(a[1]);
				if (target == null)
				{
					Console.WriteLine("error: no object " + a[1]);
				}
				else if (a.Length > 3)
				{
					target.SendMessage(a[2], a[3]);
				}
				else
				{
					target.SendMessage(a[2]);
				}
				break;
			case "screen":
				foreach (var s in Host.ScreenLines())
				{
					Console.WriteLine(s);
				}
				break;
			default:
				Console.WriteLine("error: unknown command " + a[0]);
				break;
		}
	}
}
