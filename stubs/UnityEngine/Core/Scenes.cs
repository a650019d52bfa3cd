// Stand-in for Unity's SceneManagement, Resources and TextAsset (engine stand-in, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal static readonly Scene ddol = new Scene("DontDestroyOnLoad", -1);
		internal readonly int handle;

		internal Scene(string name, int handle)
		{
			this.name = name;
			this.handle = handle;
		}

		public string name { get; }
	}

	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.RequestLoad(sceneName, mode, false);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Engine.RequestLoad(sceneName, mode, true);
		}

		public static Scene GetActiveScene()
		{
			return Engine.activeScene;
		}
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Registered assets first; a TextAsset also from a file Resources/<path>.* beside the program.
		public static T Load<T>(string path) where T : Object
		{
			// Only a TextAsset is ever read from disk here, and any other type comes back null
			// unless it is registered in assets. Unity's Resources.Load also loads textures,
			// prefabs and other asset types from Resources folders.
			if (!assets.TryGetValue(path, out var found) && typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				Array.Sort(files, StringComparer.Ordinal);
				var file = Array.Find(files, f => !f.EndsWith(".meta"));
				if (file != null)
				{
					found = assets[path] = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			return found as T;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
		{
		}

		internal TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
			}
		}
	}
}
