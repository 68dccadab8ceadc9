/*
 * Every Update moves or turns this object toward a target, depending on the chosen follow type; an
 * unknown type throws.
 */
using System;
using UnityEngine;

public class RigiFollow : MonoBehaviour {

	[SerializeField]
	private FollowType _followType;

	[SerializeField]
	private Transform _target;

	private void Update() {
		switch (_followType) {
			case FollowType.Position:
				// This is 100 units per second, about 1.67 per frame at 60 fps; SmoothPosition
				// instead moves a fixed 0.02 per frame, so its speed depends on frame rate.
				float step = 100 * Time.deltaTime;
				transform.position = Vector3.MoveTowards(transform.position, _target.position, step);
				break;

			case FollowType.SmoothPosition:
				step = 0.02f;
				transform.position = Vector3.MoveTowards(transform.position, _target.position, step);
				break;
				
			case FollowType.Rotation:
				// Closes a fixed 10% of the remaining rotation each frame.
				step = 0.1f;
				transform.rotation = Quaternion.Lerp(transform.rotation, _target.rotation, step);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}
}
