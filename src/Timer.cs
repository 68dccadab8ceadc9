/*
 * Counts elapsed game time while not paused and writes it to an optional text field as minutes,
 * seconds and hundredths. Awake resets the count and then pauses or resumes. Pause and Resume
 * change state and fire their events only when the state actually flips. Restart resets the count
 * and display before choosing the paused state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    [Tooltip("Start the timer paused.")]
    [SerializeField]
    private bool _startPaused;

    [SerializeField]
    private TextField _text;

    [SerializeField]
    private UnityEvent _onPause;

    [SerializeField]
    private UnityEvent _onResume;

    public bool IsPaused { get; private set; }

    public TimeSpan ElapsedTime { get; private set; }

    public UnityEvent OnPause
    {
        get { return _onPause; }
    }

    public UnityEvent OnResume
    {
        get { return _onResume; }
    }

    private void Awake()
    {
        Initialise();

        if (_startPaused)
        {
            Pause();
        }
        else
        {
            // IsPaused starts false, so this Resume returns early and OnResume does not fire on
            // startup.
            StartTimer();
        }
    }

    private void Update()
    {
        if (IsPaused) { return; }

        ElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);

        if (_text != null)
        {
            // For example, 75.456 s shows as 1:15.45. Minutes is the minutes component, not the
            // total, so it wraps at 60.
            _text.text = string.Format("{0:#0}:{1:00}.{2:00}", ElapsedTime.Minutes, ElapsedTime.Seconds, ElapsedTime.Milliseconds / 10);
        }
    }

    private void OnDestroy()
    {
        _onPause.RemoveAllListeners();
        _onResume.RemoveAllListeners();
    }

    private void Initialise()
    {
        ElapsedTime = TimeSpan.Zero;

        if (_text != null)
        {
            _text.text = string.Format("{0:#0}:{1:00}.{2:00}", ElapsedTime.Minutes, ElapsedTime.Seconds, ElapsedTime.Milliseconds / 10);
        }
    }

    public void StartTimer()
    {
        Resume();
    }

    public void Restart(bool pauseAfterRestart)
    {
        Initialise();

        if (pauseAfterRestart)
        {
            Pause();
        }
        else
        {
            Resume();
        }
    }

    public void Pause()
    {
        if (IsPaused) { return; }
        IsPaused = true;
        _onPause.Invoke();
    }

    public void Resume()
    {
        if (!IsPaused) { return; }
        IsPaused = false;
        _onResume.Invoke();
    }
}
