// Stand-in for UnityEngine.EventSystems: EventSystem.current (created on demand) keeps the selected
// GameObject; EventTrigger keeps its entries (callbacks are invoked by whoever simulates the pointer);
// event data classes hold values. No raycasting or input module.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => m_Detruit;
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        protected AbstractEventData() { }
        public virtual bool used => m_Used;
        public virtual void Use() => m_Used = true;
        public virtual void Reset() => m_Used = false;
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem == null ? null : m_EventSystem.currentSelectedGameObject;
            set => m_EventSystem?.SetSelectedGameObject(value, this);
        }
        /// <summary>
        /// This is always null here, whereas Unity returns the event system's current input module.
        /// </summary>
        public BaseInputModule currentInputModule => null;
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected BaseInputModule() { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public int pointerId { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject lastPress { get; set; }
        /// <summary>
        /// Both cameras are always null here, whereas Unity takes them from the modules of the
        /// press and enter raycasts.
        /// </summary>
        public Camera pressEventCamera => null;
        public Camera enterEventCamera => null;
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Courant;
        private GameObject m_Selection;

        protected EventSystem() { }

        // Created on demand, as the scene's EventSystem object would be.
        public static EventSystem current
        {
            // Unity's current is null while no EventSystem is enabled, whereas this getter creates
            // one.
            get
            {
                if (s_Courant == null)
                    s_Courant = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Courant;
            }
            set => s_Courant = value;
        }

        public GameObject currentSelectedGameObject => m_Selection == null ? null : m_Selection;
        public GameObject firstSelectedGameObject { get; set; }
        public bool alreadySelecting { get; private set; }
        public bool sendNavigationEvents { get; set; } = true;
        public int pixelDragThreshold { get; set; } = 10;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);
        /// <summary>
        /// Only the field changes here, with no Deselect or Select event sent to the old or new
        /// object, whereas Unity sends both; a re-entrant call is dropped silently here, whereas
        /// Unity logs an error.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) return;
            alreadySelecting = true;
            m_Selection = selected;
            alreadySelecting = false;
        }
        /// <summary>
        /// This always returns false here, whereas Unity asks the current input module whether the
        /// pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
        UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
        Submit = 15, Cancel = 16
    }

    /// <summary>
    /// Unity's EventTrigger implements the pointer, select, submit and cancel handler interfaces,
    /// whereas this one implements none of them.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
        private List<Entry> m_Delegates;

        protected EventTrigger() { }

        public List<Entry> triggers
        {
            get => m_Delegates ??= new List<Entry>();
            set => m_Delegates = value;
        }

        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
            public TriggerEvent() { }
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
            public Entry() { }
        }

        void Executer(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id) e.callback?.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Executer(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Executer(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Executer(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Executer(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Executer(EventTriggerType.PointerClick, eventData);
        public virtual void OnSelect(BaseEventData eventData) => Executer(EventTriggerType.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Executer(EventTriggerType.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Executer(EventTriggerType.Submit, eventData);
        public virtual void OnCancel(BaseEventData eventData) => Executer(EventTriggerType.Cancel, eventData);
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}
