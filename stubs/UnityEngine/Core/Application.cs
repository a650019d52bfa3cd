// Stand-in for Unity's Application, RuntimePlatform, SystemInfo, PlayerPrefs and Debug (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		/// <summary>
		/// In this stub, platform is always Android and isEditor always false, whatever machine
		/// runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string identifier { get { return Host.Identifier; } }
		public static string persistentDataPath { get { return Folder(Host.PersistentDataPath, "unity3d"); } }
		public static string temporaryCachePath { get { return Folder(Host.TemporaryCachePath, "unity3d-cache"); } }

		static string Folder(string set, string kind)
		{
			var dir = set ?? Path.Combine(Path.GetTempPath(), kind, identifier);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Only prints the URL, whereas Unity passes it to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("[OpenURL] " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			// Only prints the call, with string arguments quoted as JSON and others in invariant
			// culture, while Unity's ExternalCall runs the named JavaScript function in the
			// hosting web page.
			var parts = Array.ConvertAll(args ?? new object[0], a => a is string s ? JsonConvert.ToString(s) : Convert.ToString(a, CultureInfo.InvariantCulture));
			Console.WriteLine("[ExternalCall] " + functionName + "(" + string.Join(", ", parts) + ")");
		}

		public static void Quit()
		{
			Console.WriteLine("[Application] Quit");
			Engine.Quit();
			Host.QuitRequested = true;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The result is a fixed string, whereas Unity reports the operating system the player
		/// actually runs on.
		/// </summary>
		public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
	}

	// Kept as JSON in the persistent data folder, written on every change, read on first use.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Data
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (var kv in JObject.Parse(File.ReadAllText(FilePath)))
						{
							var v = kv.Value;
							data[kv.Key] = v.Type == JTokenType.Integer ? (object)(int)v : v.Type == JTokenType.Float ? (object)(float)v : (string)v;
						}
					}
				}
				return data;
			}
		}

		internal static void Drop()
		{
			data = null;
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Data.TryGetValue(key, out var v) && v is T x ? x : defaultValue;
		}

		static void Set(string key, object value)
		{
			Data[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static bool HasKey(string key)
		{
			return Data.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Data.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
		}
	}

	public static class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("[Warning] " + Text(message));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[Error] " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("[Exception] " + exception);
		}
	}
}
