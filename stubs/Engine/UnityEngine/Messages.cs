// Stand-in of the Unity engine: finding and calling script messages (Awake, Update, OnCollisionEnter2D ...) by name, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        // The methods of that name with no or one parameter, declared on the most derived script class that has one.
        static MethodInfo[] Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                List<MethodInfo> here = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) here.Add(m);
                if (here.Count > 0) { found = here.ToArray(); break; }
            }
            s_Cache[key] = found;
            return found;
        }

        internal static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

        // Calls the method; an exception inside it is logged, as Unity does. Returns what the method returned.
        internal static object Call(object target, string name, object arg, bool quiet)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo method = methods[0];
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { method = m; break; }
                if (ps.Length == 0 && arg == null) method = m;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type pt = parameters[0].ParameterType;
                args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        // A message to a script: a method returning IEnumerator runs as a coroutine, as Unity does. True if the script has it.
        internal static bool Send(MonoBehaviour target, string name, object arg)
        {
            if (Find(target.GetType(), name).Length == 0) return false;
            IEnumerator routine = Call(target, name, arg, false) as IEnumerator;
            if (routine != null && !target.m_Destroyed) Coroutines.Start(target, routine, null);
            return true;
        }
    }
}
