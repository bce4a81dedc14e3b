// Stand-in for TextMesh Pro's UI components (TMPro): value holders like their UnityEngine.UI counterparts.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Justified = 520 }
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public abstract class TMP_Text : MaskableGraphic
    {
        protected string m_text = "";
        protected TMP_Text() { }
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get; set; } = 36f;
        public bool enableAutoSizing { get; set; }
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        /// <summary>
        /// Here faceColor is an alias for the vertex color. In TextMesh Pro, faceColor is a
        /// separate material property.
        /// </summary>
        public Color faceColor { get => color; set => color = value; }
        public void SetText(string sourceText) => text = sourceText;
        /// <summary>
        /// Estimates the width as half the font size per character, so 10 characters at size 36
        /// give 180. TextMesh Pro instead measures the font's glyphs.
        /// </summary>
        public float preferredWidth => m_text.Length * fontSize * 0.5f;
        public float preferredHeight => m_text.Split('\n').Length * fontSize * 1.15f;
        /// <summary>
        /// Does nothing in this stub, whereas TextMesh Pro regenerates the text mesh and its text
        /// info at once.
        /// </summary>
        public virtual void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        protected TextMeshProUGUI() { }
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { public SubmitEvent() { } }
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { public OnChangeEvent() { } }
        [Serializable]
        public class SelectionEvent : UnityEvent<string> { public SelectionEvent() { } }

        private string m_Text = "";
        private bool m_Focus;

        protected TMP_InputField() { }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
        public TMP_Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public bool readOnly { get; set; }
        public bool multiLine => lineType != LineType.SingleLine;
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public int stringPosition { get; set; }
        public bool isFocused => m_Focus;
        public float pointSize { get; set; } = 14f;

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }
        public void SetTextWithoutNotify(string input) => SetText(input, false);
        void SetText(string value, bool notifier)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            if (notifier) onValueChanged.Invoke(m_Text);
        }

        public void ActivateInputField() { m_Focus = true; onSelect.Invoke(m_Text); }
        public void DeactivateInputField(bool clearSelection = false) { if (m_Focus) { m_Focus = false; onEndEdit.Invoke(m_Text); onDeselect.Invoke(m_Text); } }
        public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
        public void MoveTextStart(bool shift) { caretPosition = 0; }
        public override void Select() { base.Select(); m_Focus = true; }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
    }

    public class TMP_Dropdown : Selectable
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
        public class DropdownEvent : UnityEvent<int> { public DropdownEvent() { } }

        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        protected TMP_Dropdown() { }

        public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public TMP_Text captionText { get; set; }
        public Image captionImage { get; set; }
        public TMP_Text itemText { get; set; }
        public RectTransform template { get; set; }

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
            if (captionText != null) captionText.text = o?.text ?? "";
            if (captionImage != null) captionImage.sprite = o?.image;
        }
        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (Sprite s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        /// <summary>
        /// Show and Hide do nothing in this stub, while TextMesh Pro's dropdown opens and closes
        /// its option list.
        /// </summary>
        public void Show() { }
        public void Hide() { }
    }
}
