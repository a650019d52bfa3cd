// Stand-in for Unity's UI graphics (Graphic, Text, Image), CanvasScaler and UIBehaviour (engine stand-in, see README).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// These UI classes only hold colour, text and sprite values; unlike Unity, nothing is drawn or
	/// laid out.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public bool preserveAspect;
	}

	public class CanvasScaler : EventSystems.UIBehaviour
	{
		public float matchWidthOrHeight;
	}
}
