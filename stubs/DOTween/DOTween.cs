// Stand-in for the DOTween tweening library's entry point (DG.Tweening): a small working
// replacement, written from its callers; a hidden object advances all tweens each engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Makes tweens and advances them each frame.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static TweenRunner _runner;

        /// <summary>
        /// Tweens a float from the getter's value when it starts to endValue.
        /// </summary>
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tween(duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
        }

        /// <summary>
        /// Tweens a Vector3 from the getter's value when it starts to endValue.
        /// </summary>
        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Add(new Tween(duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
        }

        /// <summary>
        /// Shakes a Vector3 around its start value along direction, vibrato half-swings that die
        /// out; elasticity (0..1) scales the swings back past the start. Ends on the start value.
        /// </summary>
        public static Tween Punch(Func<Vector3> getter, Action<Vector3> setter, Vector3 direction, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            return Add(new Tween(duration, () => start = getter(), t =>
            {
                float swing = (float)Math.Sin(Math.PI * vibrato * t) * (1f - t);
                setter(start + direction * (swing < 0 ? swing * elasticity : swing));
            }).SetEase(Ease.Linear));
        }

        /// <summary>
        /// Stops advancing a tween.
        /// </summary>
        internal static void Remove(Tween tween)
        {
            Tweens.Remove(tween);
        }

        private static Tween Add(Tween tween)
        {
            if (_runner == null)
            {
                // A new engine run (or the first tween) starts with no tweens from before.
                Tweens.Clear();
                var runnerObject = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                _runner = runnerObject.AddComponent<TweenRunner>();
            }
            Tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances every tween by one frame; finished ones are removed, then OnComplete runs.
        /// </summary>
        private static void AdvanceAll()
        {
            foreach (var tween in Tweens.ToArray())
            {
                if (!Tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.Advance(tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    Tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }

        private sealed class TweenRunner : MonoBehaviour
        {
            private void Update()
            {
                AdvanceAll();
            }
        }
    }
}
