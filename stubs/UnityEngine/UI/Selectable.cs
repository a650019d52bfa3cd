// Stand-in for Unity's UI controls (Selectable, Button, Slider) (engine stand-in, see README).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A pointer click as Unity's Button handles it: only an active, enabled, interactable button fires.
		internal bool Press()
		{
			if (!isActiveAndEnabled || !interactable)
			{
				return false;
			}
			onClick.Invoke();
			return true;
		}
	}

	public class Slider : Selectable
	{
		public float minValue;
		public float maxValue = 1f;
		[SerializeField] float m_Value;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}
}
