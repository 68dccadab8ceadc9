/*
 * Drives a two-wheeled physics rig from player input. Update reads Rewired actions into flags, and
 * FixedUpdate turns those flags into rear-wheel torque, braking limits, body torque and a blend of
 * the rider's hips between two markers. Nothing but throttle is read until the first throttle
 * press, which fires the first-input event. Collisions passed to HandleCollision end user control
 * and raise the finish or crash event. Wheel contact reports update both the grounded booleans and
 * the contact-point bit set.
 */
using VelraVel.Common.Runtime.Utils;
using Rewired;
using UnityEngine;
using UnityEngine.Events;

public class BikeController : MonoBehaviour
{
    /// <summary>
    /// Leaves Z rotation free so the wheels can spin in the plane of travel. It is reapplied after
    /// braking to undo the full rotation lock that freezeRotation sets.
    /// </summary>
    private const RigidbodyConstraints Constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    
    /// <summary>
    /// Impulse torque per second for the rear wheel. At 180 and a 0.02 s step, each FixedUpdate
    /// adds 3.6.
    /// </summary>
    [SerializeField] private float _speed = 180;
    [SerializeField] private float _wheelie = 50;
    [SerializeField] private float _horsie = 50;
    [SerializeField] private float _wheelMaxAngularVelocity = 50;
    [SerializeField] private Transform _hips;
    [SerializeField] private Transform _hipsBackPosition;
    [SerializeField] private Transform _hipsFrontPosition;
    [SerializeField] private Rigidbody _backWheel;
    [SerializeField] private Rigidbody _frontWheel;
    [SerializeField] private Rigidbody _body;

    [SerializeField] private UnityEvent _onFirstInput;
    [SerializeField] private UnityEvent _onBikeCrashed;
    [SerializeField] private UnityEvent _onCompletedLevel;

    private MotorcycleContactPoint _motorcycleContactPoint;
    private Player _playerInput;
    private bool _isUserControlled = true;
    /// <summary>
    /// Blocks every input except throttle until the first acceleration. ResetFirstInput sets it
    /// again.
    /// </summary>
    private bool _isFirstInput = true;
    private bool _isAccelerating;
    private bool _isBraking;
    private bool _isTiltingRight;
    private bool _isTiltingLeft;
    private bool _isRearWheelGrounded;
    private bool _isFrontWheelGrounded;
    /// <summary>
    /// Set on the first crash so that later hits neither raise the crash event again nor change
    /// activateRagdoll. ResetUserControlled clears it.
    /// </summary>
    private bool _isCrashed;
    
    public bool IsUserControlled { get { return _isUserControlled; } }

    public bool IsAccelerating { get { return _isAccelerating; } }

    public bool IsBraking { get { return _isBraking; } }

    public bool IsLeaningBack { get { return _isTiltingLeft; } }

    public MotorcycleContactPoint MotorcycleContactPoint { get { return _motorcycleContactPoint; } }

    public Rigidbody BackWheel { get { return _backWheel; } }

    public Rigidbody FrontWheel { get { return _frontWheel; } }

    public Rigidbody Body { get { return _body; } }

    public UnityEvent OnFirstInput { get { return _onFirstInput; } }

    public UnityEvent OnBikeCrashed { get { return _onBikeCrashed; } }

    public UnityEvent OnCompletedLevel { get { return _onCompletedLevel; } }

    private void Start()
    {
        _backWheel.maxAngularVelocity = _wheelMaxAngularVelocity;
        _frontWheel.maxAngularVelocity = _wheelMaxAngularVelocity;
        _playerInput = SingletonMonoBehaviour<GameInputManager>.Instance.MainPlayer;
        // Keeps the wheels braked until the first throttle press, because ReadInput returns before
        // it reads the brake while the first-input gate is set.
        _isBraking = true;
    }

    private void Update()
    {
        ReadInput();
    }

    private void FixedUpdate()
    {
        if (!_isUserControlled)
        {
            return;
        }

        if (_isAccelerating)
        {
            // Torque is applied about -Z only, the one axis the wheel constraints leave free.
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            _backWheel.AddTorque(new Vector3(0, 0, -_speed * Time.deltaTime), ForceMode.Impulse);
        }

        if (_isBraking)
        {
            // Each step closes a dt*5 share of the gap to zero. From 50 at a 0.02 s step, the cap
            // goes 50, 45, 40.5 and drops below 1 after 38 steps, about 0.76 s, when both wheels
            // lock.
            _backWheel.maxAngularVelocity = Mathf.Lerp(_backWheel.maxAngularVelocity, 0, Time.deltaTime * 5f);
            _frontWheel.maxAngularVelocity = Mathf.Lerp(_frontWheel.maxAngularVelocity, 0, Time.deltaTime * 5f);
            if (_backWheel.maxAngularVelocity < 1) 
            {
                //hard break
                _backWheel.freezeRotation = true;
                _frontWheel.freezeRotation = true;
            }
        }

        if (!_isBraking) 
        {
            // Releasing the brake restores the cap. Assigning constraints replaces the full lock
            // set by freezeRotation, so the wheels can turn again.
            _backWheel.maxAngularVelocity = _wheelMaxAngularVelocity;
            _frontWheel.maxAngularVelocity = _wheelMaxAngularVelocity;

            _backWheel.constraints = Constraints;
            _frontWheel.constraints = Constraints;
        }

        if (_isTiltingLeft)
        {
            if (_isRearWheelGrounded)
            {
                // Positive Z body torque of _wheelie*60*dt, which is 50*60*0.02 = 60 per step at
                // the defaults, whether or not the rear wheel is grounded.
                _body.AddTorque(new Vector3(0, 0, _wheelie * 60 * Time.deltaTime));
            }
            else
            {
                _body.AddTorque(new Vector3(0, 0, _wheelie * 60 * Time.deltaTime));
            }

            // The hips move a dt*4 share of the way to the back marker each step.
            _hips.position = Vector3.Lerp(_hips.position, _hipsBackPosition.position, Time.deltaTime*4.0f);
            // The blend is 1 minus the squared distance to the target over the squared span
            // between the markers. Halfway along the span it gives 1 - 0.25 = 0.75, and at the
            // target it reaches 1.
            _hips.rotation = Quaternion.Lerp(_hips.rotation, _hipsBackPosition.rotation, (1 - (Vector3.SqrMagnitude(_hips.position - _hipsBackPosition.position) / Vector3.SqrMagnitude(_hipsFrontPosition.position - _hipsBackPosition.position))));
        }

        if (_isTiltingRight)
        {
            if (_isFrontWheelGrounded)
            {
                // Mirror of the back lean: negative Z torque scaled by _horsie, whether or not the
                // front wheel is grounded.
                _body.AddTorque(new Vector3(0, 0, -_horsie * 60 * Time.deltaTime));
            }
            else
            {
                _body.AddTorque(new Vector3(0, 0, -_horsie * 60 * Time.deltaTime));
            }

            _hips.position = Vector3.Lerp(_hips.position, _hipsFrontPosition.position, Time.deltaTime*4.0f);
            _hips.rotation = Quaternion.Lerp(_hips.rotation, _hipsFrontPosition.rotation, (1 - (Vector3.SqrMagnitude(_hips.position - _hipsFrontPosition.position) / Vector3.SqrMagnitude(_hipsFrontPosition.position - _hipsBackPosition.position))));
        }
    }

    private void ReadInput()
    {
        if (!_isUserControlled)
        {
            return;
        }

        // Action 1 is read both ways. Positive button plus positive axis is throttle; negative
        // button plus negative axis is brake.
        _isAccelerating = _playerInput.GetButton(1) &&
                          _playerInput.GetAxis(1) > 0;
        
        if (_isFirstInput)
        {
            // Before the first throttle press the method stops here, so tilt and brake keep their
            // earlier values.
            if (!_isAccelerating)
            {
                return;
            }
            _isFirstInput = false;
            _onFirstInput.Invoke();
        }
        // Action 2 splits the same way: right tilt when positive, and left tilt, exposed as
        // IsLeaningBack, when negative.
        _isTiltingRight = _playerInput.GetButton(2) &&
                          _playerInput.GetAxis(2) > 0;
        _isTiltingLeft = _playerInput.GetNegativeButton(2) &&
                         _playerInput.GetAxis(2) < 0;
        _isBraking = _playerInput.GetNegativeButton(1) &&
                     _playerInput.GetAxis(1) < 0;
    }

    /// <summary>
    /// Brakes so the bike holds still while the first-input gate is armed again.
    /// </summary>
    public void ResetFirstInput()
    {
        _isBraking = true;
        _isFirstInput = true; // wait for next input to do something
    }

    public void ResetUserControlled()
    {
        _isCrashed = false;
        _isUserControlled = true;
    }

    /// <summary>
    /// Checkpoint and Booster tags leave control untouched. The Finish tag ends control and raises
    /// completion without touching activateRagdoll. Any other collider is a crash, raised once
    /// until ResetUserControlled.
    /// </summary>
    public void HandleCollision(Collider otherCollider, ref bool activateRagdoll)
    {
        if (otherCollider.CompareTag("Checkpoint") || otherCollider.CompareTag("Booster"))
        {
            return;
        }
        
        _isUserControlled = false;
        
        if (otherCollider.CompareTag("Finish"))
        {
            _onCompletedLevel.Invoke();
            return;
        }

        if (_isCrashed)
        {
            return;
        }
        _isCrashed = true;
        // The caller's flag is set to true unless the collider is tagged NoRagdoll.
        activateRagdoll = !otherCollider.CompareTag("NoRagdoll");
        _isAccelerating = false;
        _onBikeCrashed.Invoke();
    }

    /// <summary>
    /// Keeps two views of wheel contact in step. The booleans feed the lean branches in
    /// FixedUpdate, and the bit set behind MotorcycleContactPoint changes only the reporting
    /// wheel's bit.
    /// </summary>
    public void HandleOnWheelContactChanged(Component sender, WheelContactInfoEventArgs wheelContactInfoEventArgs)
    {
        if (wheelContactInfoEventArgs.IsRearWheel)
        {
            _isRearWheelGrounded = wheelContactInfoEventArgs.IsGrounded;
        }
        else
        {
            _isFrontWheelGrounded = wheelContactInfoEventArgs.IsGrounded;
        }
        if (wheelContactInfoEventArgs.IsRearWheel)
        {
            if (wheelContactInfoEventArgs.IsGrounded)
            {
                _motorcycleContactPoint |= MotorcycleContactPoint.RearWheelGrounded;
            }
            else
            {
                // Clears only the rear bit and leaves the front wheel's state as it was.
                _motorcycleContactPoint &= ~MotorcycleContactPoint.RearWheelGrounded;
            }
        }
        else
        {
            if (wheelContactInfoEventArgs.IsGrounded)
            {
                _motorcycleContactPoint |= MotorcycleContactPoint.FrontWheelGrounded;
            }
            else
            {
                _motorcycleContactPoint &= ~MotorcycleContactPoint.FrontWheelGrounded;
            }
        }
    }
}
