// Stand-in for Unity's ColorUtility (engine stand-in, see README).
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string s, out Color color)
		{
			color = new Color(0f, 0f, 0f, 1f);
			if (string.IsNullOrEmpty(s)) return false;
			if (s[0] != '#')
			{
				// Unity also knows more colour names, such as orange and purple; here any name not
				// listed below returns false.
				switch (s.ToLowerInvariant())
				{
					case "red": color = Color.red; return true;
					case "green": color = Color.green; return true;
					case "blue": color = Color.blue; return true;
					case "white": color = Color.white; return true;
					case "black": color = Color.black; return true;
					case "yellow": color = Color.yellow; return true;
					case "cyan": color = Color.cyan; return true;
					case "magenta": color = Color.magenta; return true;
					case "grey": case "gray": color = Color.gray; return true;
				}
				return false;
			}
			string h = s.Substring(1);
			uint v;
			if ((h.Length != 3 && h.Length != 4 && h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v)) return false;
			bool shortForm = h.Length <= 4;
			int n = shortForm ? h.Length : h.Length / 2, bits = shortForm ? 4 : 8;
			float[] c = { 0f, 0f, 0f, 1f };
			for (int i = 0; i < n; i++)
			{
				uint part = (v >> ((n - 1 - i) * bits)) & (shortForm ? 0xFu : 0xFFu);
				c[i] = (shortForm ? part * 17u : part) / 255f;
			}
			color = new Color(c[0], c[1], c[2], c[3]);
			return true;
		}
	}
}
