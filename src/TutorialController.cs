/*
 * Runs tutorial prompts that pause the game until the player gives a requested input. WaitFor
 * picks a prompt by enum or case-insensitive name and shows it. It sets the time scale to zero,
 * then resumes once at least two real seconds have passed and the input has been pushed the right
 * way. ForceLeanBackInput instead polls the bike each frame, pausing and showing the lean-back
 * prompt whenever the rider is not leaning back. This lasts until control ends or the force is
 * removed.
 */
using VelraVel.Common.Runtime.Utils;
using System;
using Rewired;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public enum WaitInput
    {
        WaitForForwardTilt,
        WaitForBackwardTilt,
        WaitForThrottle,
        WaitForBrake
    }

    [SerializeField] private Pulse _forwardTiltButtonPulse;
    [SerializeField] private Pulse _backwardTiltButtonPulse;
    [SerializeField] private Pulse _throttleButtonPulse;
    [SerializeField] private Pulse _brakeButtonPulse;
    [SerializeField] private Animator _leanForwardPanelAnimator;
    [SerializeField] private Animator _leanBackwardPanelAnimator;
    [SerializeField] private GameObject _leanForwardPanel;
    [SerializeField] private GameObject _leanBackwardPanel;
    [SerializeField] private BikeController _bikeController;

    private Player _playerInput;
    private ForceCondition _forceInputCondition;

    /// <summary>
    /// Pairs a keep-waiting predicate with the action to run once that predicate turns false.
    /// </summary>
    public class WaitForWithCallback
    {
        public Func<bool> WaitFunc;
        public Action Callback;

        public WaitForWithCallback(Func<bool> waitFunc, Action callback)
        {
            WaitFunc = waitFunc;
            Callback = callback;
        }
    }

    /// <summary>
    /// Edge-triggered condition: the matching action runs once on construction, then only when the
    /// value changes between checks.
    /// </summary>
    public class ForceCondition
    {
        public Func<bool> Condition;
        public Action ConditionMet;
        public Action ConditionFailed;

        private bool lastConditionValue;
        public ForceCondition(Func<bool> condition, Action conditionMet, Action conditionFailed)
        {
            Condition = condition;
            ConditionMet = conditionMet;
            ConditionFailed = conditionFailed;

            // Fires right away so the prompt state matches the current input without waiting for a
            // change.
            lastConditionValue = Condition.Invoke();
            if (lastConditionValue)
            {
                ConditionMet.Invoke();
            }
            else
            {
                ConditionFailed.Invoke();
            }
        }

        public void CheckCondition()
        {
            var currentConditionValue = Condition.Invoke();
            // An unchanged value runs no action, so polling every frame does not replay show or
            // hide.
            if (lastConditionValue == currentConditionValue)
            {
                return;
            }
            lastConditionValue = currentConditionValue;
            if (lastConditionValue)
            {
                ConditionMet.Invoke();
            }
            else
            {
                ConditionFailed.Invoke();
            }
        }
    }

    private void Start()
    {
        _playerInput = SingletonMonoBehaviour<GameInputManager>.Instance.MainPlayer;
    }

    public void WaitFor(string waitForInput)
    {
        // Null or empty names are logged and ignored.
        if (string.IsNullOrEmpty(waitForInput))
        {
            UnityEngine.Debug.Log("The string cannot be null or empty");
            return;
        }

        try
        {
            // Case-insensitive parse. An unknown name throws, and the catch logs the message
            // instead of starting a wait; exceptions from the enum overload are caught the same
            // way.
            WaitInput waitInput = (WaitInput)Enum.Parse(typeof(WaitInput), waitForInput, true);

            WaitFor(waitInput);
        }
        catch (Exception exception)
        {
            UnityEngine.Debug.Log(exception.Message);
        }
    }

    public void WaitFor(WaitInput waitForInput)
    {
        // Real time is used because the wait sets the time scale to zero, which stops scaled time.
        var startTime = Time.realtimeSinceStartup;
        WaitForWithCallback waitFunction;

        switch (waitForInput)
        {
            case WaitInput.WaitForForwardTilt:
                ActivateLeanForward();
                // Waits while the tilt axis is not positive or less than two real seconds have
                // passed. The prompt therefore stays at least 2 s and ends on the first forward
                // tilt after that.
                waitFunction = new WaitForWithCallback
                (
                    () => _playerInput.GetAxis("Tilt") <= 0 || Time.realtimeSinceStartup - startTime < 2f,
                    DeactivateLeanForward
                );
                break;
            case WaitInput.WaitForBackwardTilt:
                _backwardTiltButtonPulse.DoEffect();
                // Same two-second minimum, ending on a negative tilt.
                waitFunction = new WaitForWithCallback
                (
                    () => _playerInput.GetAxis("Tilt") >= 0 || Time.realtimeSinceStartup - startTime < 2f,
                    _backwardTiltButtonPulse.DoResetToOriginalScale
                );
                break;
            case WaitInput.WaitForThrottle:
                _throttleButtonPulse.DoEffect();
                // Throttle ends on a positive axis; the brake case below ends on a negative one.
                waitFunction = new WaitForWithCallback
                (
                    () => _playerInput.GetAxis("Throttle") <= 0 || Time.realtimeSinceStartup - startTime < 2f,
                    _throttleButtonPulse.DoResetToOriginalScale
                );
                break;
            case WaitInput.WaitForBrake:
                _brakeButtonPulse.DoEffect();
                waitFunction = new WaitForWithCallback
                (
                    () => _playerInput.GetAxis("Throttle") >= 0 || Time.realtimeSinceStartup - startTime < 2f,
                    _brakeButtonPulse.DoResetToOriginalScale
                );
                break;
            default:
                // Reached by an undefined enum value, such as a numeric string that the parse
                // above accepts.
                throw new ArgumentOutOfRangeException("waitForInput", waitForInput, null);
        }

        StartCoroutine(Wait(waitFunction));
    }

    public void ForceLeanBackInput()
    {
        // The condition is met while leaning back, which hides the prompt and restores time; when
        // it fails, the prompt shows and the game pauses.
        _forceInputCondition = new ForceCondition(
            () =>  _bikeController.IsLeaningBack,
            DeactivateLeanBackward,
            ActivateLeanBackward
        );

        // The coroutine reads the field each frame, so RemoveForceLeanBackInput ends it on the
        // next frame.
        StartCoroutine(ForceInput());
    }

    public void RemoveForceLeanBackInput()
    {
        _forceInputCondition = null;
    }

    private System.Collections.IEnumerator ForceInput()
    {
        // yield return null still resumes every frame at time scale zero, so polling continues
        // while the game is paused.
        while (_bikeController.IsUserControlled && _forceInputCondition != null)
        {
            _forceInputCondition.CheckCondition();
            yield return null;
        }

        // On exit, the game is unpaused and the prompt hidden, whether control ended or the force
        // was removed.
        DeactivateLeanBackward();
        _forceInputCondition = null;
    }

    private void ActivateLeanForward()
    {
        // The panel is shown before its animator plays, since deactivation hides both.
        if (_leanForwardPanel != null)
        {
            _leanForwardPanel.SetActive(true);
        }

        if (_leanForwardPanelAnimator != null)
        {
            _leanForwardPanelAnimator.Play("Show");
        }

        if (_forwardTiltButtonPulse != null)
        {
            _forwardTiltButtonPulse.DoEffect();
        }
    }

    private void DeactivateLeanForward()
    {
        if (_leanForwardPanelAnimator != null)
        {
            _leanForwardPanelAnimator.Play("Hide");
        }

        if (_leanForwardPanel != null)
        {
            _leanForwardPanel.SetActive(false);
        }

        if (_forwardTiltButtonPulse != null)
        {
            _forwardTiltButtonPulse.DoResetToOriginalScale();
        }
    }

    private void ActivateLeanBackward()
    {
        // Pauses the game for as long as the lean-back prompt is shown.
        Time.timeScale = 0;

        // The panel is shown before its animator plays, since deactivation hides both.
        if (_leanBackwardPanel != null)
        {
            _leanBackwardPanel.SetActive(true);
        }

        if (_leanBackwardPanelAnimator != null)
        {
            _leanBackwardPanelAnimator.Play("Show");
        }

        if (_backwardTiltButtonPulse != null)
        {
            _backwardTiltButtonPulse.DoEffect();
        }
    }

    private void DeactivateLeanBackward()
    {
        // Sets the scale to 1 rather than to any earlier value.
        Time.timeScale = 1;

        if (_leanBackwardPanelAnimator != null)
        {
            _leanBackwardPanelAnimator.Play("Hide");
        }

        if (_leanBackwardPanel != null)
        {
            _leanBackwardPanel.SetActive(false);
        }

        if (_backwardTiltButtonPulse != null)
        {
            _backwardTiltButtonPulse.DoResetToOriginalScale();
        }
    }

    private System.Collections.IEnumerator Wait(Func<bool> waitFunction)
    {
        var previousTimeScale = Time.timeScale;
        Time.timeScale = 0;
        yield return new UnityEngine.WaitWhile(waitFunction);
        Time.timeScale = previousTimeScale;
    }

    private System.Collections.IEnumerator Wait(WaitForWithCallback waitFunction)
    {
        // Saves the scale so it can be restored after the callback, unlike the lean-back path,
        // which sets 1.
        var previousTimeScale = Time.timeScale;
        Time.timeScale = 0;
        // WaitWhile polls each frame regardless of time scale, so the predicate is checked while
        // the game is paused.
        yield return new UnityEngine.WaitWhile(waitFunction.WaitFunc);
        if (waitFunction.Callback != null)
        {
            waitFunction.Callback();
        }
        Time.timeScale = previousTimeScale;
    }
}
