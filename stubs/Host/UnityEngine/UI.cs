// Stand-in for UnityEngine.UI: controls that behave as a user sees them. A click on a Toggle
// calls InternalToggle, a click on a Button calls Press, a Slider's value goes through
// Set(float, bool), clamped, and its pointer down and up go through Selectable's handlers; an
// InputField activates on select, takes the characters typed while active, and Enter submits it
// through SendOnSubmit; a Dropdown's item pick goes through OnSelectItem.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class LayoutElement : UIBehaviour { }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        /// <summary>Interactable unless a CanvasGroup above it says otherwise.</summary>
        public virtual bool IsInteractable() => interactable && GetComponentsInParent<CanvasGroup>().All(x => x.interactable);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPointerDown(PointerEventData eventData) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private ToggleGroup m_Group;
        public bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.m_Toggles.Remove(this);
                m_Group = value;
                value?.m_Toggles.Add(this);
                if (value != null && m_IsOn)
                    value.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        private void Set(bool value, bool sendCallback)
        {
            bool previous = m_IsOn;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            if (previous != m_IsOn && sendCallback)
                onValueChanged.Invoke(m_IsOn);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                InternalToggle();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(x => x.isOn);

        public bool AnyTogglesOn() => m_Toggles.Any(x => x.isOn);

        public void NotifyToggleOn(Toggle toggle)
        {
            // A toggle that is not in the group is accepted without a check in this stub, where
            // Unity's ToggleGroup throws an ArgumentException.
            foreach (var other in m_Toggles.ToArray())
                if (other != toggle)
                    other.isOn = false;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                Press();
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        public float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }

        public float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public float normalizedValue
        {
            get => maxValue == minValue ? 0f : (m_Value - minValue) / (maxValue - minValue);
            set => this.value = minValue + (maxValue - minValue) * value;
        }

        public float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            return wholeNumbers ? (float)System.Math.Round(v) : v;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set(float input, bool sendCallback)
        {
            float v = ClampValue(input);
            if (m_Value == v)
                return;
            m_Value = v;
            if (sendCallback)
                onValueChanged.Invoke(v);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            OnDrag(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData) => base.OnPointerUp(eventData);

        /// <summary>The pointer's x is the fraction of the slider's length.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
                normalizedValue = Mathf.Clamp(eventData.position.x, 0f, 1f);
        }
    }

    public class InputField : Selectable, ISelectHandler
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        public string m_Text = "";
        public bool m_AllowInput;
        public SubmitEvent m_OnEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit => m_OnEndEdit;

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_AllowInput = true;
            SetCaretActive();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCaretActive() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendOnSubmit() => m_OnEndEdit.Invoke(m_Text);

        /// <summary>While active, takes this frame's typed characters; '\b' erases, Enter submits.</summary>
        private void Update()
        {
            if (!m_AllowInput)
                return;
            foreach (char c in Keyboard.inputString)
            {
                if (c == '\n' || c == '\r')
                {
                    m_AllowInput = false;
                    SendOnSubmit();
                    return;
                }
                text = c == '\b' ? (m_Text.Length > 0 ? m_Text.Substring(0, m_Text.Length - 1) : m_Text) : m_Text + c;
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public OptionData(string text) => this.text = text;
            public string text { get; set; }
        }

        public int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        private readonly List<Toggle> items = new List<Toggle>();

        public int value
        {
            get => m_Value;
            set
            {
                if (options.Count > 0)
                    value = (int)Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value)
                    return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Opens the list: one item toggle per option, under this object.</summary>
        public Toggle[] Show()
        {
            Hide();
            foreach (var option in options)
            {
                var toggle = new GameObject("Item: " + option.text, transform).AddComponent<Toggle>();
                toggle.onValueChanged.AddListener(_ => OnSelectItem(toggle));
                items.Add(toggle);
            }
            // Returns the item toggles so a caller can click one; Unity's Show returns nothing.
            return items.ToArray();
        }

        public void Hide()
        {
            // Items are removed at once in this stub, while Unity's Hide fades the list out and
            // destroys it after a short delay.
            foreach (var item in items)
                Destroy(item.gameObject);
            items.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSelectItem(Toggle toggle)
        {
            int index = items.IndexOf(toggle);
            if (index >= 0)
                value = index;
            Hide();
        }
    }
}
