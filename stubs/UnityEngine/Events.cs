#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEvent : global::UnityEngine.Events.UnityEventBase
    {
        protected UnityEvent() { }
        public void AddListener(global::UnityEngine.Events.UnityAction call) => throw null;
    }
    public class UnityEvent<T0> : global::UnityEngine.Events.UnityEventBase
    {
        protected UnityEvent() { }
        public void AddListener(global::UnityEngine.Events.UnityAction<T0> call) => throw null;
    }
    public abstract class UnityEventBase
    {
        protected UnityEventBase() { }
        public void RemoveAllListeners() => throw null;
    }
}
