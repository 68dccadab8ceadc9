/*
 * Moves the camera toward a target plus offset every LateUpdate and turns it to face the target,
 * optionally never letting its x drop below where it started. Start records the first settings,
 * UpdateCameraSettings swaps target, offset and speed at runtime, and setting Frozen halts all
 * motion.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	[SerializeField]
	private Transform _target;

	[SerializeField]
	private Vector3 _targetOffset;

	[SerializeField]
	private float _followSpeed;
	
	[SerializeField]
	private float _rotationDamping;

	[HideInInspector, SerializeField]
	private Camera _camera;

	[SerializeField]
	private bool _clampToStart = true;
	
	/// <summary>
	/// The x captured in Start that the camera may not go below while _clampToStart is set.
	/// </summary>
	private float _startPositionX;

	private float _originalFollowSpeed;

	private float _originalRotationDamping;

	private Vector3 _originalTargetOffset;

	private Transform _originalTarget;

	public bool Frozen { get; set; }

	public Transform Target {
		get { return _target; }
	}

	public Camera Camera {
		get { return _camera; }
	}

	private void Reset() {
		OnValidate();
	}

	/// <summary>
	/// Editor fill-in: takes the Camera on this object and, only when no target is set, the first
	/// object tagged CameraTarget; nothing changes if none exists.
	/// </summary>
	private void OnValidate() {
		if (_camera == null) {
			_camera = GetComponent<Camera>();
		}
		if (_target != null) {
			return;
		}
		var cameraTarget = GameObject.FindGameObjectWithTag("CameraTarget");
		if (cameraTarget != null) {
			_target = cameraTarget.transform;
		}
	}

	private void Start() {
		_originalFollowSpeed = _followSpeed;
		_originalRotationDamping = _rotationDamping;
		_startPositionX = transform.position.x;
		_originalTargetOffset = _targetOffset;
		_originalTarget = _target;
	}

	/// <summary>
	/// Running in LateUpdate means the target's movement for this frame is already applied before
	/// the camera follows it.
	/// </summary>
	private void LateUpdate() {
		if (_target == null || Frozen) {
			return;
		}
		SmoothFollow();
		SmoothLookAt();
	}

	/// <summary>
	/// Requires a target: unlike LateUpdate, this does not check for null.
	/// </summary>
	public void JumpToTarget() {
		transform.position = _target.position + _targetOffset;

		if (_clampToStart) {
			if (transform.position.x < _startPositionX) {
				transform.position = new Vector3(_startPositionX, transform.position.y, transform.position.z);
			}
		}

		transform.LookAt(_target.position);
	}

	public void UpdateCameraSettings(Transform newTarget, Vector3 newOffset, float newSpeed) {
		_followSpeed = newSpeed;
		_targetOffset = newOffset;
		_target = newTarget;
	}

	private void ResetCamera() {
		_followSpeed = _originalFollowSpeed;
		_rotationDamping = _originalRotationDamping;
		_targetOffset = _originalTargetOffset;
		_target = _originalTarget;
	}

	private void SmoothLookAt() {
		// The slerp factor is damping times frame time, e.g. damping 5 at 60 fps turns about 8% of
		// the remaining angle per frame; zero or negative damping snaps straight at the target.
		if (_rotationDamping > 0) {
			Quaternion rotation = Quaternion.LookRotation(_target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, _rotationDamping*Time.deltaTime);
		} else {
			transform.LookAt(_target.position);
		}
	}

	private void SmoothFollow() {
		// Each frame covers speed times frame time of the remaining gap, e.g. speed 3 at 60 fps
		// closes 5%, so motion eases out near the target; Lerp clamps factors above 1.
		transform.position = Vector3.Lerp(
			transform.position, 
			_target.position + _targetOffset,
			_followSpeed * Time.deltaTime);

		if (_clampToStart) {
			if (transform.position.x < _startPositionX) {
				transform.position = new Vector3(_startPositionX, transform.position.y, transform.position.z);
			}
		}
	}
}
