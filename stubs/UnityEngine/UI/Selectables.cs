// Stand-in for UnityEngine.UI selectables (Unity UI): Selectable, Button, Toggle/ToggleGroup, Slider, Scrollbar,
// InputField and Dropdown hold their state and raise their UnityEvents as the real controls do.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
                    selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    public struct Navigation
    {
        [System.Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        /// <summary>
        /// Stored only: this stub never tints targetGraphic, unlike Unity's Selectable, which with
        /// ColorTint cross-fades targetGraphic through these colors as its state changes.
        /// </summary>
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Navigation navigation = Navigation.defaultNavigation;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        // Interactable when this control is and no CanvasGroup above it forbids interaction.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Only a left click presses this stub's Button; Unity's Button also presses on a submit
        /// event through ISubmitHandler.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); }
            }
        }

        // As the engine's: an enabled toggle is in its group (the scene's m_Group), a disabled one leaves it.
        protected override void OnEnable() { base.OnEnable(); group = m_Group; }
        protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); base.OnDisable(); }

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // A group that must keep one toggle on refuses to turn its last one off.
            if (!value && m_Group != null && m_Group.isActiveAndEnabled && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
            // When that refusal happens this stub raises nothing, unlike Unity's Toggle, which
            // keeps itself on and still invokes onValueChanged with true.
            m_IsOn = value;
            if (value && m_Group != null && m_Group.isActiveAndEnabled) m_Group.NotifyToggleOn(this);
            // The graphic is shown or hidden by enabling it here; Unity's Toggle keeps it enabled
            // and cross-fades its alpha to 1 or 0.
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle t) { if (!m_Toggles.Contains(t)) m_Toggles.Add(t); }
        public void UnregisterToggle(Toggle t) { m_Toggles.Remove(t); }
        internal bool AnyOtherOn(Toggle t) { return m_Toggles.Exists(o => o != t && o.isOn); }

        public void NotifyToggleOn(Toggle toggle)
        {
            // Others go off through isOn, so each raises onValueChanged even when this toggle was
            // set with SetIsOnWithoutNotify; Unity's NotifyToggleOn takes a sendCallback flag and
            // turns them off silently when it is false.
            foreach (Toggle t in m_Toggles.ToArray()) if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() { return m_Toggles.Find(t => t.isOn) != null; }
        public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.FindAll(t => t.isOn); }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public Direction direction;
        public RectTransform handleRect;
        float m_Min, m_Max = 1f, m_Value;
        bool m_Whole;

        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_Whole; } set { m_Whole = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_Min, m_Max), Mathf.Max(m_Min, m_Max));
            if (m_Whole) v = Mathf.Round(v);
            if (m_Value == v) return;
            // handleRect is never moved here, unlike Unity's Slider, which repositions its handle
            // on each change.
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public Direction direction;
        public RectTransform handleRect;
        public float size = 0.2f;
        public int numberOfSteps;
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>Raised when the player's edit ends (the host's typed line), not when code sets the text.</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                if (placeholder != null) placeholder.enabled = v.Length == 0;
                onValueChanged.Invoke(v);
            }
        }


        // Typing sets text at once: the field never enters an editing mode, so there is none to leave.
        public void DeactivateInputField() { }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public RectTransform template;
        public Text captionText;
        public Image captionImage;
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        GameObject m_Dropdown, m_Blocker;

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0) return;
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (m_Value == v) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }


        // The engine's Dropdown shows its value's option from its start, even when its value never changed.
        protected override void Start() { base.Start(); RefreshShownValue(); }

        public void RefreshShownValue()
        {
            // An index past the list gives an empty caption here, where Unity's Dropdown clamps it
            // into the list: value 3 after options shrink to two shows nothing here but Unity's
            // second option.
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null) captionText.text = data != null && data.text != null ? data.text : "";
            if (captionImage != null) { captionImage.sprite = data != null ? data.image : null; captionImage.enabled = captionImage.sprite != null; }
        }

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (Sprite s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }

        // Opens the list: a copy of the template with one item per option (from the template's Toggle, when it
        // has one), and a blocker behind it whose click closes the list.
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null) return;
            // With no template this stub still opens a list copied from a new empty GameObject,
            // where Unity's Dropdown logs an error and does not open.
            m_Dropdown = CreateDropdownList(template != null ? template.gameObject : new GameObject("Template"));
            m_Dropdown.name = "Dropdown List";
            m_Dropdown.transform.SetParent(transform, false);
            m_Dropdown.SetActive(true);
            Toggle item = m_Dropdown.GetComponentInChildren<Toggle>(true);
            if (item != null)
            {
                item.gameObject.SetActive(false);
                for (int i = 0; i < m_Options.Count; i++)
                {
                    GameObject go = Object.Instantiate(item.gameObject);
                    go.transform.SetParent(item.transform.parent, false);
                    go.name = "Item " + i + ": " + m_Options[i].text;
                    go.SetActive(true);
                    Toggle t = go.GetComponent<Toggle>();
                    Text label = go.GetComponentInChildren<Text>(true);
                    if (label != null) label.text = m_Options[i].text;
                    t.SetIsOnWithoutNotify(i == m_Value);
                    int index = i;
                    t.onValueChanged.AddListener(on => { value = index; Hide(); });
                }
            }
            Canvas root = GetComponentInParent<Canvas>();
            m_Blocker = CreateBlocker(root != null ? root.rootCanvas : null);
        }

        public void Hide()
        {
            // The list is destroyed at once, unlike Unity's Dropdown, which fades it out and
            // destroys it after the fade.
            if (m_Dropdown != null) DestroyDropdownList(m_Dropdown);
            m_Dropdown = null;
            if (m_Blocker != null) DestroyBlocker(m_Blocker);
            m_Blocker = null;
            Select();
        }

        protected virtual GameObject CreateBlocker(Canvas rootCanvas)
        {
            GameObject blocker = new GameObject("Blocker");
            blocker.transform.SetParent(rootCanvas != null ? rootCanvas.transform : transform, false);
            blocker.AddComponent<Image>().color = Color.clear;
            blocker.AddComponent<Button>().onClick.AddListener(Hide);
            return blocker;
        }

        protected virtual void DestroyBlocker(GameObject blocker) { Object.Destroy(blocker); }
        protected virtual GameObject CreateDropdownList(GameObject template) { return Object.Instantiate(template); }
        protected virtual void DestroyDropdownList(GameObject dropdownList) { Object.Destroy(dropdownList); }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (m_Dropdown != null) Object.Destroy(m_Dropdown);
            m_Dropdown = null;
            if (m_Blocker != null) DestroyBlocker(m_Blocker);
            m_Blocker = null;
        }
    }
}
