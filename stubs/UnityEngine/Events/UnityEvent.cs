// Stand-in for UnityEngine.Events' UnityAction delegates and UnityEvent classes (Unity engine, not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A callback with no arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A callback with one argument.</summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds the listeners added at run time. They are not serialized, so a copy made by
    /// Instantiate starts without them (as in Unity).
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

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

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        /// <summary>Calls every listener in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (var call in Snapshot())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
