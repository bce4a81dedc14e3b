// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents holding run-time listeners that
// Invoke calls in order.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps only run-time listeners and calls them in order from a snapshot of the list. Unlike
    /// Unity, there are no persistent listeners, so their count is always 0, their method name is
    /// empty and their state setter does nothing.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Ecouteurs = new List<Delegate>();

        protected UnityEventBase() { }

        public void RemoveAllListeners() => m_Ecouteurs.Clear();
        public int GetPersistentEventCount() => 0;
        public string GetPersistentMethodName(int index) => "";
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }

        internal void Ajouter(Delegate d) { if (d != null) m_Ecouteurs.Add(d); }
        internal void Retirer(Delegate d)
        {
            // Removes only the last matching registration, while Unity's RemoveListener removes
            // every registration of that method.
            for (int i = m_Ecouteurs.Count - 1; i >= 0; i--)
                if (Equals(m_Ecouteurs[i], d)) { m_Ecouteurs.RemoveAt(i); return; }
        }

        // For Instantiate: the clone's event calls the same listeners.
        internal UnityEventBase CopieEvenement()
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.m_Ecouteurs = new List<Delegate>(m_Ecouteurs);
            return e;
        }
    }

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) => Ajouter(call);
        public void RemoveListener(UnityAction call) => Retirer(call);
        public void Invoke()
        {
            foreach (Delegate d in m_Ecouteurs.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => Ajouter(call);
        public void RemoveListener(UnityAction<T0> call) => Retirer(call);
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in m_Ecouteurs.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) => Ajouter(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Retirer(call);
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in m_Ecouteurs.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1, T2> call) => Ajouter(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Retirer(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate d in m_Ecouteurs.ToArray()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }
}
