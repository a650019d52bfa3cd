// Stand-in for Unity's Material and Shader (engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Shader.Find never gives null here, unlike Unity, which gives null for an unknown name. A
	/// material keeps only colours.
	/// </summary>
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
		public void SetColor(string name, Color value) { colors[name] = value; }
	}
}
