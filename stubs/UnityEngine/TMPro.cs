#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace TMPro
{
    public class TMP_Dropdown : global::UnityEngine.UI.Selectable
    {
        protected TMP_Dropdown() { }
        public void AddOptions(global::System.Collections.Generic.List<global::TMPro.TMP_Dropdown.OptionData> options) => throw null;
        public void ClearOptions() => throw null;
        public global::System.Collections.Generic.List<global::TMPro.TMP_Dropdown.OptionData> options { get => throw null; set => throw null; }
        public int value { get => throw null; set => throw null; }
        public class OptionData
        {
            public OptionData() => throw null;
            public OptionData(string text) => throw null;
            public string text { get => throw null; set => throw null; }
        }
    }
    public class TMP_InputField : global::UnityEngine.UI.Selectable
    {
        protected TMP_InputField() { }
        public string text { get => throw null; set => throw null; }
    }
    public abstract class TMP_Text : global::UnityEngine.UI.MaskableGraphic
    {
        protected TMP_Text() { }
        public string text { get => throw null; set => throw null; }
    }
}
