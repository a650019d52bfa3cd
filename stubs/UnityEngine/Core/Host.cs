// Host API of the engine stand-in: what the Unity player and editor would do, for example/ and tests (not Unity API).
using System;

namespace UnityEngine
{
	public static partial class Host
	{
		static string persistentDataPath;

		// null: a folder under the system temp folder.
		public static string PersistentDataPath
		{
			get { return persistentDataPath; }
			set
			{
				persistentDataPath = value;
				PlayerPrefs.Drop();
			}
		}

		public static string TemporaryCachePath { get; set; }
		public static string Identifier { get; set; } = "com.Company.ProductName";

		// Set by Application.Quit().
		public static bool QuitRequested { get; internal set; }

		public static void Reset()
		{
			Engine.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			Resources.assets[path] = asset;
		}

		// Objects created inside build() are asset templates: in no scene, never alive, only cloned.
		public static GameObject MakePrefab(Func<GameObject> build)
		{
			Engine.prefabDepth++;
			try
			{
				return build();
			}
			finally
			{
				Engine.prefabDepth--;
			}
		}

		public static void LoadFirstScene(string name)
		{
			Engine.LoadNow(name, SceneManagement.LoadSceneMode.Single);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Engine.Frame();
			}
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / Time.FrameTime - 1e-3));
		}

		public static void KeyDown(KeyCode key)
		{
			Input.Press(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.Release(key);
		}

		// Touches of the next frame only.
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
