// Stand-in for the UnityEngine.UI controls: Selectable, Button, Toggle, ToggleGroup, Slider (values and their events as in Unity).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		private bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		private ToggleGroup m_Group;
		private bool m_IsOn;

		public ToggleGroup group { get { return m_Group; } set { m_Group = value; SetToggleGroup(value, true); } }
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		protected void OnEnable() { SetToggleGroup(m_Group, false); }
		protected void OnDisable() { SetToggleGroup(null, false); }

		private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
		{
			ToggleGroup oldGroup = m_Group;
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (setMemberValue) m_Group = newGroup;
			if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
			if (newGroup != null && newGroup != oldGroup && isOn && IsActive()) newGroup.NotifyToggleOn(this);
		}

		private void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.m_AllowSwitchOff)))
			{
				m_IsOn = true;
				m_Group.NotifyToggleOn(this);
			}
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal bool m_AllowSwitchOff;
		// Kept outside the instance fields: as in Unity the list is not serialized, so a copy starts empty and its toggles register on enable.
		private static readonly ConditionalWeakTable<ToggleGroup, List<Toggle>> s_Toggles = new ConditionalWeakTable<ToggleGroup, List<Toggle>>();
		private List<Toggle> m_Toggles { get { return s_Toggles.GetOrCreateValue(this); } }


		public void NotifyToggleOn(Toggle toggle)
		{
			if (toggle == null || !m_Toggles.Contains(toggle))
				throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public bool AnyTogglesOn() { return m_Toggles.Find(t => t.isOn) != null; }

		public void SetAllTogglesOff()
		{
			bool old = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray()) t.isOn = false;
			m_AllowSwitchOff = old;
		}
	}

	public class Slider : Selectable
	{
		private float m_MinValue;
		private float m_MaxValue = 1f;
		protected float m_Value;

		public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
		public virtual float value { get { return m_Value; } set { Set(value); } }

		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();

		protected virtual void Set(float input)
		{
			float v = Mathf.Clamp(input, minValue, maxValue);
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}
}
