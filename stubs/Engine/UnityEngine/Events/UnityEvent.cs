// Stand-in of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with 0 to 4 arguments).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners in the order added; Instantiate copies them (Cloner re-points their targets).
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        // Listeners wired as a scene or prefab holds them (UnityEditor.Events.UnityEventTools): each
        // runs with its own fixed arguments, before the runtime listeners, whatever the event passes.
        [NonSerialized] internal List<KeyValuePair<Delegate, object[]>> m_PersistentCalls = new List<KeyValuePair<Delegate, object[]>>();

        internal void AddPersistentCall(Delegate call, params object[] args) { m_PersistentCalls.Add(new KeyValuePair<Delegate, object[]>(call, args)); }

        protected void InvokePersistentCalls()
        {
            foreach (KeyValuePair<Delegate, object[]> call in m_PersistentCalls.ToArray())
            {
                Object target = call.Key.Target as Object;
                if (ReferenceEquals(target, null) || !target.m_Destroyed) call.Key.DynamicInvoke(call.Value);
            }
        }

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }

        // Delegates compare equal by target and method, so a new delegate to the same method removes it.
        protected void RemoveCall(Delegate call) { m_Calls.RemoveAll(d => d.Equals(call)); }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        // The listeners to run now: those whose target object was destroyed are skipped, as Unity does.
        protected List<Delegate> Calls()
        {
            List<Delegate> calls = new List<Delegate>(m_Calls.Count);
            foreach (Delegate d in m_Calls)
            {
                Object target = d.Target as Object;
                if (ReferenceEquals(target, null) || !target.m_Destroyed) calls.Add(d);
            }
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokePersistentCalls(); foreach (Delegate d in Calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { InvokePersistentCalls(); foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistentCalls(); foreach (Delegate d in Calls()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokePersistentCalls(); foreach (Delegate d in Calls()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
    }

}
