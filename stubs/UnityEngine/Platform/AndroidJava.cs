// Stand-in for Unity's Android Java bridge: a device answering the few Java classes the game names (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal string cls;
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		internal List<object> items;

		internal AndroidJavaObject()
		{
		}

		/// <summary>
		/// Only android.content.Intent can be built; other classes throw ClassNotFoundException,
		/// and arguments after the second are ignored.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			cls = className;
			if (className != AndroidDevice.Intent)
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			if (args.Length > 0)
			{
				fields["action"] = args[0];
			}
			if (args.Length > 1)
			{
				fields["data"] = args[1];
			}
		}

		public T Get<T>(string fieldName)
		{
			if (!fields.ContainsKey(fieldName))
			{
				throw new AndroidJavaException("java.lang.NoSuchFieldError: no field " + fieldName + " in " + cls);
			}
			return (T)fields[fieldName];
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidDevice.Call(this, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)AndroidDevice.Call(this, methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidDevice.CallStatic(cls, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)AndroidDevice.CallStatic(cls, methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)AndroidDevice.GetStatic(cls, fieldName);
		}

		/// <summary>
		/// Releases nothing, whereas Unity frees the underlying Java reference.
		/// </summary>
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return AndroidDevice.Describe(this);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			cls = className;
			// Only the four names in Classes load; any other Java class throws
			// ClassNotFoundException even where a device has it.
			if (!AndroidDevice.Classes.Contains(className))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}
	}

	internal static class AndroidDevice
	{
		internal const string Player = "com.unity3d.player.UnityPlayer", Activity = "android.app.Activity", Intent = "android.content.Intent",
			Uri = "android.net.Uri", Clipboard = "jp.ne.donuts.uniclipboard.Clipboard", PackageManager = "android.content.pm.PackageManager",
			PackageInfo = "android.content.pm.PackageInfo", List = "java.util.ArrayList";
		internal static readonly string[] Classes = { Player, Intent, Uri, Clipboard };
		static readonly Dictionary<string, object> intentConstants = new Dictionary<string, object>
		{
			{ "ACTION_VIEW", "android.intent.action.VIEW" },
			{ "ACTION_SEND", "android.intent.action.SEND" },
			{ "ACTION_MAIN", "android.intent.action.MAIN" },
			{ "ACTION_CHOOSER", "android.intent.action.CHOOSER" },
			{ "EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
			{ "EXTRA_TITLE", "android.intent.extra.TITLE" },
			{ "EXTRA_STREAM", "android.intent.extra.STREAM" },
			{ "EXTRA_INTENT", "android.intent.extra.INTENT" },
			{ "FLAG_ACTIVITY_NEW_TASK", 0x10000000 },
			{ "FLAG_GRANT_READ_URI_PERMISSION", 1 },
		};
		/// <summary>
		/// No package counts as installed, not even the game's own, until something adds it here.
		/// </summary>
		internal static List<string> installed = new List<string>();
		static string clipboard;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Reset += () =>
			{
				installed = new List<string>();
				clipboard = null;
			};
		}

		static AndroidJavaObject Make(string cls)
		{
			return new AndroidJavaObject { cls = cls };
		}

		static bool IsInstalled(object pkg)
		{
			return installed.Contains((string)pkg);
		}

		internal static object GetStatic(string cls, string name)
		{
			if (cls == Player && name == "currentActivity")
			{
				return Make(Activity);
			}
			if (cls == Intent && intentConstants.ContainsKey(name))
			{
				return intentConstants[name];
			}
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field " + name + " in " + cls);
		}

		internal static object CallStatic(string cls, string m, object[] a)
		{
			switch (cls + "." + m)
			{
				case Uri + ".parse":
					AndroidJavaObject uri = Make(Uri);
					uri.fields["uriString"] = a[0];
					return uri;
				case Intent + ".createChooser":
					AndroidJavaObject chooser = Make(Intent);
					chooser.fields["action"] = intentConstants["ACTION_CHOOSER"];
					chooser.extras[(string)intentConstants["EXTRA_INTENT"]] = a[0];
					chooser.extras[(string)intentConstants["EXTRA_TITLE"]] = a[1];
					return chooser;
				case Clipboard + ".setText":
					clipboard = (string)a[0];
					return null;
				case Clipboard + ".getText":
					return clipboard;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + m + " in " + cls);
		}

		/// <summary>
		/// Only the class and method pairs below answer; calls Java accepts, such as toString on an
		/// Intent, throw NoSuchMethodError.
		/// </summary>
		internal static object Call(AndroidJavaObject o, string m, object[] a)
		{
			switch (o.cls + "." + m)
			{
				case Activity + ".getPackageManager":
					return Make(PackageManager);
				case Activity + ".getApplicationContext":
					// Gives back the activity itself, not a separate application context object.
					return o;
				case Activity + ".getPackageName":
					return Application.identifier;
				case Activity + ".startActivity":
					// Nothing is launched; the intent is only logged.
					Debug.Log("Android: startActivity " + Describe(a[0]));
					return null;
				case PackageManager + ".getInstalledPackages":
					AndroidJavaObject list = Make(List);
					list.items = installed.Select(p => (object)PackageInfoOf(p)).ToList();
					return list;
				case PackageManager + ".getPackageInfo":
					if (!IsInstalled(a[0]))
					{
						throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + a[0]);
					}
					return PackageInfoOf((string)a[0]);
				case PackageManager + ".getLaunchIntentForPackage":
					if (!IsInstalled(a[0]))
					{
						return null;
					}
					AndroidJavaObject launch = Make(Intent);
					launch.fields["action"] = intentConstants["ACTION_MAIN"];
					launch.fields["package"] = a[0];
					return launch;
				case List + ".size":
					// An index out of range throws ArgumentOutOfRangeException from List, not an
					// AndroidJavaException.
					return o.items.Count;
				case List + ".get":
					return o.items[(int)a[0]];
				case Intent + ".setAction":
				case Intent + ".setData":
				case Intent + ".setType":
				case Intent + ".setPackage":
					o.fields[m.Substring(3).ToLowerInvariant()] = a[0];
					return o;
				case Intent + ".addFlags":
					o.fields["flags"] = (o.fields.ContainsKey("flags") ? (int)o.fields["flags"] : 0) | (int)a[0];
					return o;
				case Intent + ".putExtra":
					o.extras[(string)a[0]] = a[1];
					return o;
				case Uri + ".toString":
					return o.fields["uriString"];
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + m + " in " + o.cls);
		}

		static AndroidJavaObject PackageInfoOf(string pkg)
		{
			// Only packageName is set, so reading other PackageInfo fields throws
			// NoSuchFieldError.
			AndroidJavaObject info = Make(PackageInfo);
			info.fields["packageName"] = pkg;
			return info;
		}

		internal static string Describe(object v)
		{
			var o = v as AndroidJavaObject;
			if (o == null)
			{
				return v is string[] ? "[" + string.Join(", ", (string[])v) + "]" : v + "";
			}
			if (o.cls == Uri)
			{
				return (string)o.fields["uriString"];
			}
			if (o.cls != Intent)
			{
				return o.cls;
			}
			var parts = o.fields.Select(f => f.Key + "=" + (f.Key == "flags" ? "0x" + ((int)f.Value).ToString("x") : Describe(f.Value))).ToList();
			if (o.extras.Count > 0)
			{
				parts.Add("extras={" + string.Join(", ", o.extras.Select(e => e.Key + "=" + Describe(e.Value))) + "}");
			}
			return "Intent { " + string.Join(" ", parts) + " }";
		}
	}
}
