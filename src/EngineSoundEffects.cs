/*
 * Drives engine audio through Wwise events and an RPM parameter, based on the bike's throttle and
 * brake state. An acceleration timer rises with throttle and falls at a braking or coasting rate,
 * clamped to the duration. Each frame, its fraction is mapped through the curve into the RPM
 * range. Enabling posts the idle event and subscribes so the first throttle posts the running
 * event; disabling unsubscribes and posts the stop event.
 */
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

public class EngineSoundEffects : MonoBehaviour
{
    [SerializeField] private float _accelerationDuration;
    [SerializeField] private float _decelerationMultiplier;
    [SerializeField] private float _brakeDecelerationMultiplier;
    [SerializeField] private Vector2 _minMaxRpm;
    [SerializeField] private AnimationCurve _rpmFromAccelerationTimePercentage;
    [SerializeField] private string _idleStateEvent;
    [SerializeField] private string _runningStateEvent;
    [SerializeField] private string _stopStateEvent;
    [SerializeField] private string _rpmValueName;
    [SerializeField] private BikeController _bikeController;

    private float _accelerationTime;
    
    /// <summary>
    /// Reset and OnValidate fill in the bike reference in the editor, and OnEnable repeats this at
    /// runtime.
    /// </summary>
    private void Reset()
    {
        InitializeSerializedFields();
    }

    private void OnValidate()
    {
        InitializeSerializedFields();
    }

    private void Awake()
    {
        var audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
    }

    private void OnEnable()
    {
        InitializeSerializedFields();

        if (_bikeController != null)
        {
            SetIdle();
            _bikeController.OnFirstInput.AddListener(OnFirstInput);
        }
    }

    private void OnDisable()
    {
        if (_bikeController != null)
        {
            _bikeController.OnFirstInput.RemoveListener(OnFirstInput);
        }

        AkSoundEngine.PostEvent(_stopStateEvent, gameObject);
    }

    private void Update()
    {
        if (_bikeController == null)
        {
            return;
        }

        if (_bikeController.IsAccelerating)
        {
            _accelerationTime += Time.deltaTime;
        }
        else if (_bikeController.IsBraking)
        {
            // Braking and coasting drain the timer with their own multipliers, so RPM drops at
            // different rates.
            _accelerationTime -= Time.deltaTime * _brakeDecelerationMultiplier;
        }
        else
        {
            _accelerationTime -= Time.deltaTime * _decelerationMultiplier;
        }

        // Clamping keeps the fraction between 0 and 1 before the curve lookup.
        _accelerationTime = Mathf.Clamp(_accelerationTime, 0, _accelerationDuration);

        var accelerationTimePercentage = _accelerationTime / _accelerationDuration;
        var rpmPercentage = _rpmFromAccelerationTimePercentage.Evaluate(accelerationTimePercentage);

        // Linear map into the range. With x 1000, y 7000 and a curve value of 0.5, rpm is
        // 0.5*6000+1000 = 4000.
        var rpm = rpmPercentage * (_minMaxRpm.y - _minMaxRpm.x) + _minMaxRpm.x;
        
        AkSoundEngine.SetRTPCValue(_rpmValueName, rpm, gameObject);
    }

    private void InitializeSerializedFields()
    {
        if (_bikeController == null)
        {
            // Falls back to the first BikeController found in the scene when none is assigned.
            _bikeController = FindObjectOfType<BikeController>();
        }
    }

    private void OnFirstInput()
    {
        AkSoundEngine.PostEvent(_runningStateEvent, gameObject);
    }

    public void SetIdle()
    {
        AkSoundEngine.PostEvent(_idleStateEvent, gameObject);
        
        SetRPM(0);
    }

    /// <summary>
    /// Zeroes the timer so Update rebuilds RPM from the bottom of the curve. The value set here
    /// holds only until the next Update overwrites it.
    /// </summary>
    public void SetRPM(int rpm)
    {
        _accelerationTime = 0;
        AkSoundEngine.SetRTPCValue(_rpmValueName, rpm, gameObject);
    }
}
