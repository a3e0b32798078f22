// Stand-in for UnityEngine.Events' UnityAction delegates and UnityEvent classes (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A callback with no arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A callback with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>An Inspector entry of an event: a method of an object, called by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    /// <summary>
    /// Holds the listeners added at run time and the Inspector's entries. Only the entries are
    /// serialized, so a copy made by Instantiate keeps them (pointing into the copy) and starts
    /// without the run-time listeners (as in Unity).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Adds an Inspector entry (the host's part sets these as the scene holds them).</summary>
        public void AddPersistentListener(Object target, string methodName) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        /// <summary>Calls the Inspector entries, passing the event's argument where the method takes one.</summary>
        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                var method = call.target.GetType().GetMethod(call.methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        protected void AddCall(Delegate call) => m_Calls.Add(call);

        protected void RemoveCall(Delegate call) => m_Calls.RemoveAll(c => c.Equals(call));

        /// <summary>Listeners as they are now, so that changes during an Invoke apply from the next one.</summary>
        protected Delegate[] Snapshot() => m_Calls.ToArray();

        /// <summary>Removes every listener added at run time.</summary>
        public void RemoveAllListeners() => m_Calls.Clear();
    }

    /// <summary>An event without arguments.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var call in Snapshot())
            {
                ((UnityAction)call)();
            }
        }
    }

    /// <summary>An event with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in Snapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
