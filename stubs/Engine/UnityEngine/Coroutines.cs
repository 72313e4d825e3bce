// Stand-in of the Unity engine: the coroutine and Invoke schedulers the player loop runs each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Reset() { s_All.Clear(); }

        // Runs the routine to its first yield at once, as Unity does.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_All.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done) return;
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.m_Done) return;
            if (!more) { Finish(co); return; }
            object y = co.m_Routine.Current;
            co.m_Waiting = y;
            co.m_YieldFrame = Time.s_FrameCount;
            if (y is WaitForSeconds) co.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
            else if (y is IEnumerator && !(y is CustomYieldInstruction))
            {
                // A yielded enumerator runs as a nested coroutine of the same script.
                Coroutine child = Start(co.m_Owner, (IEnumerator)y, null);
                co.m_Waiting = child;
                if (child != null) child.m_Parent = co;
            }
            else if (y is Coroutine) ((Coroutine)y).m_Parent = co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine parent = co.m_Parent;
            // The coroutine waiting on this one goes on at once.
            if (parent != null && !parent.m_Done && ReferenceEquals(parent.m_Waiting, co) && parent.m_YieldFrame < Time.s_FrameCount) Step(parent);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Waiting;
            if (co.m_YieldFrame >= Time.s_FrameCount) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= co.m_ResumeTime;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is CustomYieldInstruction)
            {
                try { return !((CustomYieldInstruction)w).keepWaiting; }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return false; }
            }
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        // After Update: yield null, WaitForSeconds, nested coroutines, custom waits, requests.
        internal static void ResumeFrame()
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done || co.m_Waiting is WaitForEndOfFrame) continue;
                if (Dead(co)) continue;
                if (Ready(co)) Step(co);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine co in s_All.ToArray())
                if (!co.m_Done && co.m_Waiting is WaitForEndOfFrame && !Dead(co)) Step(co);
        }

        static bool Dead(Coroutine co)
        {
            MonoBehaviour owner = co.m_Owner;
            if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy) co.m_Done = true;
            return co.m_Done;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner)) routine.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Routine, routine)) co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName == methodName) co.m_Done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, owner)) co.m_Done = true;
        }
    }

    // Invoke and InvokeRepeating: they go on while the object is inactive and end with it.
    internal static class Invokes
    {
        sealed class Call
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal float m_Due;
            internal float m_Rate;
            internal bool m_Cancelled;
        }

        static readonly List<Call> s_Calls = new List<Call>();

        internal static void Reset() { s_Calls.Clear(); }

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            s_Calls.Add(new Call { m_Owner = owner, m_Name = name, m_Due = Time.time + time, m_Rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Call c in s_Calls)
                if (ReferenceEquals(c.m_Owner, owner) && (name == null || c.m_Name == name)) c.m_Cancelled = true;
            s_Calls.RemoveAll(c => c.m_Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (Call c in s_Calls)
                if (!c.m_Cancelled && ReferenceEquals(c.m_Owner, owner) && (name == null || c.m_Name == name)) return true;
            return false;
        }

        // Each due call runs once a frame; a repeating one is then due again a period later.
        internal static void Run()
        {
            foreach (Call c in s_Calls.ToArray())
            {
                if (c.m_Cancelled || c.m_Owner.m_Destroyed) { c.m_Cancelled = true; continue; }
                if (Time.time < c.m_Due) continue;
                if (c.m_Rate > 0f) c.m_Due += c.m_Rate;
                else c.m_Cancelled = true;
                if (!Messages.Has(c.m_Owner, c.m_Name))
                    Debug.LogError("Trying to Invoke method: " + c.m_Owner.GetType().Name + "." + c.m_Name + " couldn't be called.");
                else
                    Messages.Call(c.m_Owner, c.m_Name, null, false);
            }
            s_Calls.RemoveAll(c => c.m_Cancelled);
        }
    }
}
