// Stand-in for UnityEngine.Events (engine): UnityAction delegates and UnityEvent, which calls the calls wired in the
// editor (persistent: serialized with the event, so a copied object's event calls the copied target), then its runtime
// listeners in the order they were added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        protected void InvokePersistent() { foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(); }
        protected void Add(Delegate d) { m_Listeners.Add(d); }
        protected void Remove(Delegate d) { m_Listeners.Remove(d); }
        protected Delegate[] Listeners => m_Listeners.ToArray();
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction a in Listeners) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (UnityAction<T0> a in Listeners) a(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(); foreach (UnityAction<T0, T1> a in Listeners) a(arg0, arg1); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistent(); foreach (UnityAction<T0, T1, T2> a in Listeners) a(arg0, arg1, arg2); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokePersistent(); foreach (UnityAction<T0, T1, T2, T3> a in Listeners) a(arg0, arg1, arg2, arg3); }
    }

    // A call wired in the editor: a method of the target with no argument or with its fixed argument (the event's own
    // arguments are not passed). A target that is gone (destroyed) is skipped.
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public MethodInfo m_Method;
        public object[] m_Arguments;
        internal void Invoke() { if (m_Target != null) m_Method.Invoke(m_Target, m_Arguments); }
    }
}
