#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : global::UnityEngine.EventSystems.UIBehaviour
    {
        protected BaseMeshEffect() { }
    }
    public class Button : global::UnityEngine.UI.Selectable
    {
        protected Button() { }
        public global::UnityEngine.UI.Button.ButtonClickedEvent onClick { get => throw null; set => throw null; }
        public class ButtonClickedEvent : global::UnityEngine.Events.UnityEvent
        {
            protected ButtonClickedEvent() { }
        }
    }
    public class Dropdown : global::UnityEngine.UI.Selectable
    {
        protected Dropdown() { }
        public void AddOptions(global::System.Collections.Generic.List<global::UnityEngine.UI.Dropdown.OptionData> options) => throw null;
        public void AddOptions(global::System.Collections.Generic.List<string> options) => throw null;
        public void ClearOptions() => throw null;
        public global::System.Collections.Generic.List<global::UnityEngine.UI.Dropdown.OptionData> options { get => throw null; set => throw null; }
        public int value { get => throw null; set => throw null; }
        public class OptionData
        {
            public OptionData(string text) => throw null;
            public OptionData() => throw null;
            public string text { get => throw null; set => throw null; }
        }
    }
    public abstract class Graphic : global::UnityEngine.EventSystems.UIBehaviour
    {
        protected Graphic() { }
        public global::UnityEngine.Color color { get => throw null; set => throw null; }
        public global::UnityEngine.RectTransform rectTransform { get => throw null; }
    }
    public class GridLayoutGroup : global::UnityEngine.UI.LayoutGroup
    {
        protected GridLayoutGroup() { }
        public global::UnityEngine.Vector2 cellSize { get => throw null; set => throw null; }
        public int constraintCount { get => throw null; set => throw null; }
        public global::UnityEngine.Vector2 spacing { get => throw null; set => throw null; }
    }
    public class Image : global::UnityEngine.UI.MaskableGraphic
    {
        protected Image() { }
        public float fillAmount { get => throw null; set => throw null; }
        public global::UnityEngine.Sprite sprite { get => throw null; set => throw null; }
    }
    public class InputField : global::UnityEngine.UI.Selectable
    {
        protected InputField() { }
        public void ActivateInputField() => throw null;
        public int caretPosition { get => throw null; set => throw null; }
        public int characterLimit { get => throw null; set => throw null; }
        public bool isFocused { get => throw null; }
        public global::UnityEngine.UI.InputField.SubmitEvent onEndEdit { get => throw null; set => throw null; }
        public void OnPointerClick(global::UnityEngine.EventSystems.PointerEventData eventData) => throw null;
        public global::UnityEngine.UI.Graphic placeholder { get => throw null; set => throw null; }
        public int selectionAnchorPosition { get => throw null; set => throw null; }
        public string text { get => throw null; set => throw null; }
        public class SubmitEvent : global::UnityEngine.Events.UnityEvent<string>
        {
            protected SubmitEvent() { }
        }
    }
    public abstract class LayoutGroup : global::UnityEngine.EventSystems.UIBehaviour
    {
        protected LayoutGroup() { }
    }
    public abstract class MaskableGraphic : global::UnityEngine.UI.Graphic
    {
        protected MaskableGraphic() { }
    }
    public struct Navigation
    {
    }
    public class Scrollbar : global::UnityEngine.UI.Selectable
    {
        protected Scrollbar() { }
        public float value { get => throw null; set => throw null; }
    }
    public class Selectable : global::UnityEngine.EventSystems.UIBehaviour
    {
        protected Selectable() { }
        public global::UnityEngine.UI.Selectable FindSelectableOnDown() => throw null;
        public global::UnityEngine.UI.Selectable FindSelectableOnLeft() => throw null;
        public global::UnityEngine.UI.Selectable FindSelectableOnRight() => throw null;
        public global::UnityEngine.UI.Image image { get => throw null; set => throw null; }
        public bool interactable { get => throw null; set => throw null; }
        public void Select() => throw null;
    }
    public class Shadow : global::UnityEngine.UI.BaseMeshEffect
    {
        protected Shadow() { }
    }
    public class Slider : global::UnityEngine.UI.Selectable
    {
        protected Slider() { }
        public float value { get => throw null; set => throw null; }
    }
    public class Text : global::UnityEngine.UI.MaskableGraphic
    {
        protected Text() { }
        public global::UnityEngine.Font font { get => throw null; set => throw null; }
        public int fontSize { get => throw null; set => throw null; }
        public int resizeTextMaxSize { get => throw null; set => throw null; }
        public string text { get => throw null; set => throw null; }
    }
    public class Toggle : global::UnityEngine.UI.Selectable
    {
        protected Toggle() { }
        public bool isOn { get => throw null; set => throw null; }
    }
}
