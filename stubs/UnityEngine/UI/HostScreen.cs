// Host "screen" for the example and tests: lists the visible UI and clicks buttons by object path (not Unity API).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		public static GameObject FindPath(string path)
		{
			foreach (var t in Object.FindObjectsOfType<Transform>())
			{
				if (PathOf(t) == path)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		// A UI click on the active, interactable Button at that path; false if there is none.
		public static bool Click(string path)
		{
			foreach (var b in Object.FindObjectsOfType<Button>())
			{
				if (PathOf(b.transform) == path && b.Press())
				{
					return true;
				}
			}
			return false;
		}

		// Active texts ("path: text"), images ("path [image sprite=name]") and sliders in hierarchy order.
		public static List<string> ScreenLines()
		{
			var roots = new List<Transform>();
			foreach (var g in Object.FindObjectsOfType<Graphic>())
			{
				Transform r = g.transform;
				while (r.parent != null)
				{
					r = r.parent;
				}
				if (!roots.Contains(r))
				{
					roots.Add(r);
				}
			}
			var lines = new List<string>();
			foreach (var r in roots)
			{
				foreach (var g in r.GetComponentsInChildren<Behaviour>())
				{
					if (!g.isActiveAndEnabled)
					{
						continue;
					}
					Text text = g as Text;
					Image image = g as Image;
					Slider slider = g as Slider;
					if (slider != null)
					{
						lines.Add(PathOf(g.transform) + " [slider value=" + slider.value.ToString("0.00") + "]");
					}
					else if (text != null)
					{
						lines.Add(PathOf(g.transform) + ": " + text.text.Replace("\n", "\\n"));
					}
					else if (image != null)
					{
						lines.Add(PathOf(g.transform) + " [image sprite=" + (image.sprite == null ? "none" : image.sprite.name) + "]");
					}
				}
			}
			return lines;
		}
	}
}
