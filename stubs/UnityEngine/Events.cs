// Stand-in for the Unity engine's events (UnityEngine.Events): a small working replacement; the
// host adds what the scene files would hold as persistent listeners with AddListener.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// A callback with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A callback with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A callback with two arguments.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Base of the events: a list of listeners called in the order they were added.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        /// <summary>
        /// Removes every listener.
        /// </summary>
        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        internal Delegate[] Listeners
        {
            get { return _listeners.ToArray(); }
        }

        internal void Add(Delegate listener)
        {
            _listeners.Add(listener);
        }

        internal void Remove(Delegate listener)
        {
            _listeners.RemoveAll(l => l.Equals(listener));
        }
    }

    /// <summary>
    /// An event with no arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        /// <summary>
        /// Removes a listener.
        /// </summary>
        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        /// <summary>
        /// Calls every listener.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction listener in Listeners)
            {
                listener();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        /// <summary>
        /// Removes a listener.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        /// <summary>
        /// Calls every listener.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in Listeners)
            {
                listener(arg0);
            }
        }
    }

    /// <summary>
    /// An event with two arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        /// <summary>
        /// Removes a listener.
        /// </summary>
        public void RemoveListener(UnityAction<T0, T1> call)
        {
            Remove(call);
        }

        /// <summary>
        /// Calls every listener.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> listener in Listeners)
            {
                listener(arg0, arg1);
            }
        }
    }
}
