// Stand-in for Unity's Renderer, MeshRenderer and SpriteRenderer (engine stand-in, see README).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[NonSerialized] bool instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; instanced = false; }
		}

		// The first read makes a copy of the shared material that belongs to this renderer only.
		public Material material
		{
			get
			{
				if (!instanced && m_Material != null)
				{
					m_Material = Instance(m_Material);
					instanced = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value == null ? null : Instance(value);
				instanced = value != null;
			}
		}

		static Material Instance(Material m)
		{
			Material copy = new Material(m);
			if (!copy.name.EndsWith(" (Instance)")) copy.name += " (Instance)";
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Sprite m_Sprite;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}
}
