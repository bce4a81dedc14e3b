// Stand-in for UnityEngine.UI: value holders with Unity's change notifications (InputField.text,
// Toggle.isOn, Dropdown.value, Slider/Scrollbar.value fire onValueChanged when the value changes), Button.onClick,
// and layout/graphics components that only keep their values (no rendering, no layout pass).
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal Color m_Color = Color.white;
        protected Graphic() { }
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public bool raycastTarget { get; set; } = true;
        public Canvas canvas => GetComponentInParent<Canvas>();
        /// <summary>
        /// These dirty-marking calls do nothing here; in Unity they schedule a vertex, layout or
        /// full rebuild of the graphic.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetNativeSize() { }
        /// <summary>
        /// Sets the graphic's alpha at once and ignores the duration. Unity instead tweens the
        /// CanvasRenderer's color over time and leaves the color property unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => m_Color.a = alpha;
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => m_Color = targetColor;
    }

    public abstract class MaskableGraphic : Graphic
    {
        protected MaskableGraphic() { }
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";
        protected Text() { }
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public bool alignByGeometry { get; set; }
        // No font rendering: an estimate from the character count and the font size.
        public float preferredWidth => m_Text.Length * fontSize * 0.5f;
        public float preferredHeight => (m_Text.Split('\n').Length) * fontSize * 1.15f * lineSpacing;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        private float m_FillAmount = 1f;
        protected Image() { }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => m_Override != null ? m_Override : sprite; set => m_Override = value; }
        private Sprite m_Override;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool fillCenter { get; set; } = true;
        public bool preserveAspect { get; set; }
        public Texture mainTexture => sprite == null ? null : sprite.texture;
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        protected RawImage() { }
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected BaseMeshEffect() { }
    }

    public class Shadow : BaseMeshEffect
    {
        protected Shadow() { }
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public class Outline : Shadow
    {
        protected Outline() { }
    }

    public struct Navigation : IEquatable<Navigation>
    {
        [Flags]
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
        public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
        public bool Equals(Navigation other) => mode == other.mode && selectOnUp == other.selectOnUp && selectOnDown == other.selectOnDown && selectOnLeft == other.selectOnLeft && selectOnRight == other.selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        protected Selectable() { }

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public virtual bool IsInteractable() => m_Interactable;
        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }
        /// <summary>
        /// Only Explicit mode yields a neighbour here; every other mode gives null. Unity's
        /// Automatic, Horizontal and Vertical modes search for the nearest selectable in that
        /// direction.
        /// </summary>
        public virtual Selectable FindSelectableOnUp() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : null;
        public virtual Selectable FindSelectableOnDown() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : null;
        public virtual Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : null;
        public virtual Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : null;
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        protected Button() { }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
            public ButtonClickedEvent() { }
        }

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // A click: the listeners run when the button is active and interactable, as in Unity.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
        public virtual void OnSubmit(BaseEventData eventData) => OnPointerClick(null);
    }

    public class Toggle : Selectable
    {
        private bool m_IsOn;
        protected Toggle() { }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
            public ToggleEvent() { }
        }

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        /// <summary>
        /// A plain value here: the toggle joins the group's list only when it turns on while
        /// active. Unity's group setter registers the toggle with the group at once.
        /// </summary>
        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool notifier)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (group != null && value && IsActive()) group.NotifierActive(this);
            if (notifier) onValueChanged.Invoke(m_IsOn);
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && group != null && !group.allowSwitchOff && group.EstActive(this)) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> m_Toggles = new List<Toggle>();
        protected ToggleGroup() { }
        public bool allowSwitchOff { get; set; }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
        public bool AnyTogglesOn() => ActiveToggles().GetEnumerator().MoveNext();
        public IEnumerable<Toggle> ActiveToggles()
        {
            foreach (Toggle t in m_Toggles)
                if (t != null && t.isOn) yield return t;
        }
        public void SetAllTogglesOff() { foreach (Toggle t in m_Toggles.ToArray()) if (t != null) t.isOn = false; }
        internal bool EstActive(Toggle t) => t.isOn;
        internal void NotifierActive(Toggle actif)
        {
            RegisterToggle(actif);
            foreach (Toggle t in m_Toggles.ToArray())
                if (t != actif && t != null) t.isOn = false;
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        public enum CharacterValidation { None = 0, Integer = 1, Decimal = 2, Alphanumeric = 3, Name = 4, EmailAddress = 5 }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
            public SubmitEvent() { }
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
            public OnChangeEvent() { }
        }

        private string m_Text = "";
        private bool m_Focus;

        protected InputField() { }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public LineType lineType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public bool readOnly { get; set; }
        public bool multiLine => lineType != LineType.SingleLine;
        public char asteriskChar { get; set; } = '*';
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public int caretWidth { get; set; } = 1;
        public bool isFocused => m_Focus;

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        /// <summary>
        /// Null becomes empty and the text is cut to characterLimit, but no character validation or
        /// line-type filtering is done. Unity's InputField filters assigned text by its validation
        /// settings.
        /// </summary>
        void SetText(string value, bool notifier)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            if (caretPosition > value.Length) caretPosition = value.Length;
            if (selectionAnchorPosition > value.Length) selectionAnchorPosition = value.Length;
            if (notifier) onValueChanged.Invoke(m_Text);
        }

        public void ActivateInputField() { m_Focus = true; }
        public void DeactivateInputField() { if (m_Focus) { m_Focus = false; onEndEdit.Invoke(m_Text); } }
        public void ForceLabelUpdate() { if (textComponent != null) textComponent.text = m_Text; }
        public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; if (!shift) selectionAnchorPosition = caretPosition; }
        public void MoveTextStart(bool shift) { caretPosition = 0; if (!shift) selectionAnchorPosition = 0; }
        public override void Select() { base.Select(); m_Focus = true; }
        public override void OnSelect(BaseEventData eventData) => m_Focus = true;
        public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
            public DropdownEvent() { }
        }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;
        private Text m_CaptionText;

        protected Dropdown() { }

        public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public RectTransform template { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public float alphaFadeSpeed { get; set; } = 0.15f;
        // The label that shows the chosen option (created on first use, as the default dropdown's "Label").
        public Text captionText
        {
            get
            {
                // Unity's captionText getter returns the assigned Text or null and never creates
                // anything. Here a read, including the one in RefreshShownValue, can add a Label
                // child object to the hierarchy.
                if (m_CaptionText == null && gameObject != null)
                {
                    Transform label = transform.Find("Label");
                    m_CaptionText = label != null ? label.GetComponent<Text>() : null;
                    if (m_CaptionText == null)
                    {
                        GameObject go = new GameObject("Label");
                        go.transform.SetParent(transform, false);
                        m_CaptionText = go.AddComponent<Text>();
                    }
                }
                return m_CaptionText;
            }
            set => m_CaptionText = value;
        }

        public int value
        {
            get => m_Value;
            set => Set(value, true);
        }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        void Set(int v, bool notifier)
        {
            if (v == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(v, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (notifier) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            OptionData o = m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (gameObject != null) captionText.text = o?.text ?? "";
            if (captionImage != null) captionImage.sprite = o?.image;
        }
        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (Sprite s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        /// <summary>
        /// Show and Hide do nothing here, whereas Unity's dropdown builds and opens, or closes, its
        /// option list.
        /// </summary>
        public void Show() { }
        public void Hide() { }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
            public ScrollEvent() { }
        }

        private float m_Value;
        private float m_Size = 0.2f;
        protected Scrollbar() { }

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public Direction direction { get; set; }
        public int numberOfSteps { get; set; }
        public RectTransform handleRect { get; set; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public float value
        {
            get
            {
                float v = m_Value;
                if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
                return v;
            }
            set => Set(value, true);
        }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float v, bool notifier)
        {
            float avant = m_Value;
            m_Value = Mathf.Clamp01(v);
            if (avant == m_Value) return;
            if (notifier) onValueChanged.Invoke(value);
        }
    }

    public class Slider : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
            public SliderEvent() { }
        }

        private float m_Value;
        private float m_Min;
        private float m_Max = 1f;
        private bool m_Entiers;
        protected Slider() { }

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public Direction direction { get; set; }
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value, false); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value, false); } }
        public bool wholeNumbers { get => m_Entiers; set { m_Entiers = value; Set(m_Value, false); } }
        public float value { get => m_Entiers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
        public float normalizedValue
        {
            get => Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, value);
            set => this.value = Mathf.Lerp(m_Min, m_Max, value);
        }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float v, bool notifier)
        {
            float n = Mathf.Clamp(v, m_Min, m_Max);
            if (m_Entiers) n = Mathf.Round(n);
            if (m_Value == n) return;
            m_Value = n;
            if (notifier) onValueChanged.Invoke(n);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
            public ScrollRectEvent() { }
        }

        private Vector2 m_Position = new Vector2(0f, 1f);
        protected ScrollRect() { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        /// <summary>
        /// Only stored, starting at (0, 1). Unity derives this from the content's bounds within the
        /// viewport, and setting it moves the content; here content never moves.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => m_Position;
            set { if (m_Position == value) return; m_Position = value; onValueChanged.Invoke(value); }
        }
        public float horizontalNormalizedPosition { get => m_Position.x; set => normalizedPosition = new Vector2(value, m_Position.y); }
        public float verticalNormalizedPosition { get => m_Position.y; set => normalizedPosition = new Vector2(m_Position.x, value); }
        public void StopMovement() => velocity = Vector2.zero;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        protected LayoutGroup() { }
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        private int m_ConstraintCount = 2;
        protected GridLayoutGroup() { }
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Math.Max(1, value); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        protected HorizontalOrVerticalLayoutGroup() { }
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
        public bool childControlWidth { get; set; } = true;
        public bool childControlHeight { get; set; } = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup() { }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup() { }
    }

    public class LayoutElement : UIBehaviour
    {
        protected LayoutElement() { }
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
        public float flexibleWidth { get; set; } = -1f;
        public float flexibleHeight { get; set; } = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        protected ContentSizeFitter() { }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Both calls do nothing here, while Unity recalculates or queues the layout of the given
        /// hierarchy.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
