// Stand-in for the selectables of UnityEngine.UI: Selectable, Button, Toggle, ToggleGroup, InputField,
// ScrollRect and SpriteState. They hold their state (interactable, target image, sprite state, isOn);
// toggles of a group switch the others off. No navigation, transitions, click events, text editing
// or scrolling.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct SpriteState
	{
		public Sprite highlightedSprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public SpriteState spriteState;

		// The target graphic: the Image on the same object.
		public Image image
		{
			get { return GetComponent<Image>(); }
		}
	}

	public class Button : Selectable
	{
	}

	public class InputField : Selectable
	{
	}

	public class Toggle : Selectable
	{
		public ToggleGroup group;
		[SerializeField]
		bool m_IsOn;

		// Switching a toggle of a group on switches the group's other toggles off.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				m_IsOn = value;
				if (!value || group == null) return;
				foreach (Toggle t in EngineHost.Live<Toggle>())
				{
					if (t != this && t.group == group) t.m_IsOn = false;
				}
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool AnyTogglesOn()
		{
			foreach (Toggle t in EngineHost.Live<Toggle>())
			{
				if (t.group == this && t.isOn && t.isActiveAndEnabled) return true;
			}
			return false;
		}
	}

	public class ScrollRect : UIBehaviour
	{
	}
}
