// Stand-in for the engine's UI controls (Selectable, Button, Slider, Dropdown, InputField, Scrollbar): values and events, nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>
	/// value stays within minValue..maxValue; a change calls onValueChanged.
	/// </summary>
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1f;
		float val;

		public float value
		{
			get { return val; }
			set
			{
				float v = Math.Clamp(value, minValue, maxValue);
				if (v == val) return;
				val = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	/// <summary>
	/// value indexes options (kept within them when there are any); a change calls onValueChanged.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		int val;

		public int value
		{
			get { return val; }
			set
			{
				int v = options.Count > 0 ? Math.Clamp(value, 0, options.Count - 1) : value;
				if (v == val) return;
				val = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Scrollbar : Selectable
	{
		float val;

		public float value
		{
			get { return val; }
			set { val = Math.Clamp(value, 0f, 1f); }
		}
	}
}
