using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace VelraVel.Common.Runtime.Gui
{
    /// <summary>
    /// A screen shown and hidden through transitions that run in real time, so a paused game still
    /// shows screens. Its GameObject is active while it is shown.
    /// </summary>
    public class BaseScreen : MonoBehaviour
    {
        private const string VisibleParameter = "Visible";

        [SerializeField] protected Animator _animator;
        [SerializeField] private float _transitionDuration = 0.25f;
        [SerializeField] private BaseScreenEvent _onBeginTransitionOut = new BaseScreenEvent();
        [SerializeField] private BaseScreenEvent _onFinishTransitionOut = new BaseScreenEvent();

        private Coroutine _transition;

        /// <summary>
        /// Raised when the screen starts hiding.
        /// </summary>
        public BaseScreenEvent OnBeginTransitionOut { get { return _onBeginTransitionOut; } }

        /// <summary>
        /// Raised once the screen is hidden and its GameObject inactive.
        /// </summary>
        public BaseScreenEvent OnFinishTransitionOut { get { return _onFinishTransitionOut; } }

        /// <summary>
        /// Whether the screen's GameObject is active.
        /// </summary>
        public bool IsActive { get { return gameObject.activeSelf; } }

        /// <summary>
        /// Whether a show or hide transition is running.
        /// </summary>
        public bool IsTransitioning { get; private set; }

        /// <summary>
        /// Persistent screens stay beside the others; false by default.
        /// </summary>
        public virtual bool IsPersistent { get { return false; } }

        /// <summary>
        /// Activates the screen and, unless BeginTransitionIn declines, plays its show transition.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            if (!BeginTransitionIn())
            {
                return;
            }

            StartTransition(DoShowCoroutine());
        }

        /// <summary>
        /// Plays the hide transition, then deactivates the screen and raises OnFinishTransitionOut.
        /// </summary>
        public void Hide()
        {
            _onBeginTransitionOut.Invoke(this);
            if (!gameObject.activeInHierarchy)
            {
                FinishHide();
                return;
            }

            StartTransition(HideCoroutine());
        }

        /// <summary>
        /// Called by Show once the screen is active; false skips the show transition.
        /// </summary>
        protected virtual bool BeginTransitionIn()
        {
            return true;
        }

        protected virtual void OnEnable()
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
        }

        protected virtual IEnumerator DoShowCoroutine(bool ignoreTimeScale = true)
        {
            return PlayTransition(true, ignoreTimeScale);
        }

        protected virtual IEnumerator DoHideCoroutine(bool ignoreTimeScale = true)
        {
            return PlayTransition(false, ignoreTimeScale);
        }

        private void StartTransition(IEnumerator routine)
        {
            if (_transition != null)
            {
                StopCoroutine(_transition);
            }

            IsTransitioning = true;
            _transition = StartCoroutine(EndTransition(routine));
        }

        private IEnumerator EndTransition(IEnumerator routine)
        {
            yield return routine;
            IsTransitioning = false;
            _transition = null;
        }

        private IEnumerator HideCoroutine()
        {
            yield return DoHideCoroutine();
            FinishHide();
        }

        private void FinishHide()
        {
            IsTransitioning = false;
            _transition = null;
            gameObject.SetActive(false);
            _onFinishTransitionOut.Invoke(this);
        }

        /// <summary>
        /// Drives the animator's visible flag and waits the transition's duration; the animator is
        /// switched off again afterwards.
        /// </summary>
        private IEnumerator PlayTransition(bool visible, bool ignoreTimeScale)
        {
            if (_animator != null)
            {
                _animator.enabled = true;
                _animator.SetBool(VisibleParameter, visible);
            }

            for (var elapsed = 0f; elapsed < _transitionDuration;
                 elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                yield return null;
            }

            if (_animator != null)
            {
                _animator.enabled = false;
            }
        }
    }

    /// <summary>
    /// A screen's transition event, passing the screen.
    /// </summary>
    [Serializable]
    public class BaseScreenEvent : UnityEvent<BaseScreen>
    {
    }
}
