using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// A coroutine run on a hidden, scene-independent helper, with callbacks for its end and its stop.
    /// </summary>
    public class Run
    {
        private static RunHost _host;

        private UnityEngine.Coroutine _coroutine;
        private Action _onStopped;
        private bool _running;

        /// <summary>
        /// Starts the routine; onEnded runs when it reaches its end, onStopped when Stop ends it.
        /// </summary>
        public static Run Coroutine(IEnumerator routine, Action onEnded, Action onStopped)
        {
            if (_host == null)
            {
                var hostObject = new GameObject("Run");
                Object.DontDestroyOnLoad(hostObject);
                _host = (RunHost)hostObject.AddComponent(typeof(RunHost));
            }

            var run = new Run { _onStopped = onStopped, _running = true };
            run._coroutine = _host.StartCoroutine(run.Wrap(routine, onEnded));
            return run;
        }

        /// <summary>
        /// Stops the routine if it still runs and calls onStopped.
        /// </summary>
        public void Stop()
        {
            if (!_running)
            {
                return;
            }

            _running = false;
            if (_host != null && _coroutine != null)
            {
                _host.StopCoroutine(_coroutine);
            }

            if (_onStopped != null)
            {
                _onStopped();
            }
        }

        private IEnumerator Wrap(IEnumerator routine, Action onEnded)
        {
            yield return routine;
            _running = false;
            if (onEnded != null)
            {
                onEnded();
            }
        }

        private class RunHost : MonoBehaviour
        {
        }
    }
}
