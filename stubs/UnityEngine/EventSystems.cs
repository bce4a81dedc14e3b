#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected AbstractEventData() { }
    }
    public class BaseEventData : global::UnityEngine.EventSystems.AbstractEventData
    {
        protected BaseEventData() { }
        public BaseEventData(global::UnityEngine.EventSystems.EventSystem eventSystem) => throw null;
    }
    public class EventSystem : global::UnityEngine.EventSystems.UIBehaviour
    {
        protected EventSystem() { }
        public static global::UnityEngine.EventSystems.EventSystem current { get => throw null; set => throw null; }
        public global::UnityEngine.GameObject currentSelectedGameObject { get => throw null; }
        public void SetSelectedGameObject(global::UnityEngine.GameObject selected, global::UnityEngine.EventSystems.BaseEventData pointer) => throw null;
    }
    public class EventTrigger : global::UnityEngine.MonoBehaviour
    {
        protected EventTrigger() { }
        public global::System.Collections.Generic.List<global::UnityEngine.EventSystems.EventTrigger.Entry> triggers { get => throw null; set => throw null; }
        public class Entry
        {
            public Entry() => throw null;
            public global::UnityEngine.EventSystems.EventTrigger.TriggerEvent callback;
            public global::UnityEngine.EventSystems.EventTriggerType eventID;
        }
        public class TriggerEvent : global::UnityEngine.Events.UnityEvent<global::UnityEngine.EventSystems.BaseEventData>
        {
            protected TriggerEvent() { }
        }
    }
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1 }
    public class PointerEventData : global::UnityEngine.EventSystems.BaseEventData
    {
        protected PointerEventData() { }
        public PointerEventData(global::UnityEngine.EventSystems.EventSystem eventSystem) => throw null;
    }
    public abstract class UIBehaviour : global::UnityEngine.MonoBehaviour
    {
        protected UIBehaviour() { }
    }
}
