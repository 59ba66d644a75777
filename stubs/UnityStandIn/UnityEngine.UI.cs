// Stands in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems): only the members
// that src/ and example/ call. Nothing is drawn; each control keeps the state a person would see.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;

		/// <summary>
		/// Twenty units a line.
		/// </summary>
		public float preferredHeight { get { return text.Split('\n').Length * 20f; } }
	}

	public class Image : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick { get; private set; } = new UnityEvent();
		public bool interactable { get; set; } = true;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn { get; set; }
	}

	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
		public bool interactable { get; set; } = true;
	}

	public class Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public string text { get; set; }
		}

		int m_nValue;

		public List<OptionData> options { get; private set; } = new List<OptionData>();
		public UnityEvent<int> onValueChanged { get; private set; } = new UnityEvent<int>();
		public bool interactable { get; set; } = true;

		/// <summary>
		/// Clamped to the options, and ignored while there are none; a change fires
		/// onValueChanged.
		/// </summary>
		public int value
		{
			get { return m_nValue; }
			set
			{
				if (options.Count == 0)
				{
					return;
				}
				int nNewValue = Math.Clamp(value, 0, options.Count - 1);
				if (nNewValue != m_nValue)
				{
					m_nValue = nNewValue;
					onValueChanged.Invoke(m_nValue);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
