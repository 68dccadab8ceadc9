/*
 * Pins the chosen world axes to their Start values every Update, undoing any movement on them
 * while leaving the free axes alone.
 */
using UnityEngine;

public class LockAxis : MonoBehaviour {

	[SerializeField]
	private bool _lockXAxis;

	[SerializeField]
	private bool _lockYAxis;

	[SerializeField]
	private bool _lockZAxis;

	private Vector3 _initialPosition;

	private void Start() {
		// This is a world position, so moving a parent is also undone on the locked axes.
		_initialPosition = transform.position;
	}

	private void Update() {
		Vector3 currentPosition = transform.position;
		if (_lockXAxis) {
			currentPosition.x = _initialPosition.x;
		}
		if (_lockYAxis) {
			currentPosition.y = _initialPosition.y;
		}
		if (_lockZAxis) {
			currentPosition.z = _initialPosition.z;
		}
		transform.position = currentPosition;
	}
}
