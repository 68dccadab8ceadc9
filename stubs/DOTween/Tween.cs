// Stand-in for the DOTween tweening library's tweens (DG.Tweening): a small working replacement,
// written from its callers, that animates values in the engine's frame loop.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Easing curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        InCubic,
        OutQuad,
        InOutSine
    }

    /// <summary>
    /// How a loop after the first plays: from the start again, or back and forth.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// An animation of one value. It plays on creation; settings return the tween for chaining.
    /// </summary>
    public class Tween
    {
        private readonly float _duration;
        private readonly Action _captureStart;
        private readonly Action<float> _apply;
        private Ease _ease = Ease.OutQuad;
        private int _loops = 1;
        private LoopType _loopType;
        private float _delayLeft;
        private float _elapsed;
        private bool _playing = true;
        private bool _started;
        private Action _onStart;
        private Action _onComplete;

        /// <summary>
        /// Makes a tween that reads its start value once it starts and applies an eased fraction.
        /// </summary>
        internal Tween(float duration, Action captureStart, Action<float> apply)
        {
            _duration = duration;
            _captureStart = captureStart;
            _apply = apply;
        }

        /// <summary>
        /// True when it advances in unscaled time.
        /// </summary>
        internal bool IgnoreTimeScale { get; private set; }

        /// <summary>
        /// Sets the easing curve.
        /// </summary>
        public Tween SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        /// <summary>
        /// Plays it the given number of times (-1: forever).
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            _loops = loops;
            _loopType = loopType;
            return this;
        }

        /// <summary>
        /// With true, it advances in unscaled time, so it runs while the game is paused.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            IgnoreTimeScale = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// Waits this many seconds before it starts.
        /// </summary>
        public Tween SetDelay(float delay)
        {
            _delayLeft = delay;
            return this;
        }

        /// <summary>
        /// Called once when it starts, after any delay.
        /// </summary>
        public Tween OnStart(Action action)
        {
            _onStart = action;
            return this;
        }

        /// <summary>
        /// Called once when its last loop ends.
        /// </summary>
        public Tween OnComplete(Action action)
        {
            _onComplete = action;
            return this;
        }

        /// <summary>
        /// Stops it advancing until Play.
        /// </summary>
        public Tween Pause()
        {
            _playing = false;
            return this;
        }

        /// <summary>
        /// Lets it advance again.
        /// </summary>
        public Tween Play()
        {
            _playing = true;
            return this;
        }

        /// <summary>
        /// Stops it for good, leaving the value where it is and calling nothing.
        /// </summary>
        public void Kill()
        {
            DOTween.Remove(this);
        }

        /// <summary>
        /// Advances it; returns true once its last loop has ended.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (!_playing)
            {
                return false;
            }
            if (_delayLeft > 0)
            {
                _delayLeft -= deltaTime;
                if (_delayLeft > 0)
                {
                    return false;
                }
                deltaTime = -_delayLeft;
            }
            if (!_started)
            {
                _started = true;
                _captureStart();
                if (_onStart != null)
                {
                    _onStart();
                }
            }
            _elapsed += deltaTime;
            bool finished = _loops >= 0 && (_duration <= 0 || _elapsed >= _duration * _loops);
            int loop = finished ? Math.Max(_loops - 1, 0) : (int)(_elapsed / _duration);
            float t = finished ? 1f : (_elapsed - loop * _duration) / _duration;
            // A Yoyo plays every second loop backwards along the same curve.
            bool backwards = _loopType == LoopType.Yoyo && loop % 2 == 1;
            _apply(Evaluate(backwards ? 1f - t : t));
            return finished;
        }

        /// <summary>
        /// Calls OnComplete.
        /// </summary>
        internal void Complete()
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
        }

        private float Evaluate(float t)
        {
            switch (_ease)
            {
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutSine:
                    return 0.5f * (1f - (float)Math.Cos(Math.PI * t));
                default:
                    return t;
            }
        }
    }
}
