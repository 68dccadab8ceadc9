// Stand-in for the Unity engine's MonoBehaviour and coroutines: plain, does just enough for the
// game's scripts to run. The engine loop (Engine.cs) calls the script messages and steps coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A script component. The engine calls its messages (Awake, OnEnable, Start, Update, ...) by
    /// name, whatever their access.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnableCalled;

        /// <summary>
        /// Starts a coroutine: it runs at once up to its first yield. Null on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Stops a coroutine started by this behaviour.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Done = true;
            }
        }

        /// <summary>
        /// Stops every coroutine started by this behaviour.
        /// </summary>
        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.Coroutines)
            {
                if (coroutine.Owner == this)
                {
                    coroutine.Done = true;
                }
            }
        }
    }

    /// <summary>
    /// Base of the things a coroutine can yield to wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yield it to wait for its end.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Routines = new Stack<IEnumerator>();
        internal bool Done;
        internal object Waiting;
        internal int WaitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routines.Push(routine);
        }
    }

    /// <summary>
    /// Waits for the end of the next fixed step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// A wait checked once per frame while keepWaiting is true.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>
        /// True while the coroutine should keep waiting.
        /// </summary>
        public abstract bool keepWaiting { get; }

        /// <summary>
        /// Always null: wait one frame.
        /// </summary>
        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Keeps waiting while keepWaiting.
        /// </summary>
        public bool MoveNext()
        {
            return keepWaiting;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Reset()
        {
        }
    }

    /// <summary>
    /// Waits a time in real (unscaled) seconds, from its first check.
    /// </summary>
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _seconds;
        private float _until = -1;

        /// <summary>
        /// Waits seconds of real time.
        /// </summary>
        public WaitForSecondsRealtime(float time)
        {
            _seconds = time;
        }

        /// <summary>
        /// See the class.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                {
                    _until = Time.realtimeSinceStartup + _seconds;
                }
                return Time.realtimeSinceStartup < _until;
            }
        }
    }

    /// <summary>
    /// Waits while the predicate is true.
    /// </summary>
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        /// <summary>
        /// Waits while predicate returns true.
        /// </summary>
        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        /// <summary>
        /// See the class.
        /// </summary>
        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }
}
