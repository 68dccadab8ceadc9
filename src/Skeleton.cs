/*
 * Saves and restores a rig's bone poses and switches physics on its bone rigidbodies. Each
 * TransfromData pairs a bone with a stored local pose, and ResetSkeletonWithOffset writes those
 * poses back and moves the root to its Start position plus an offset. DisablePhysics makes dynamic
 * bodies kinematic and can record them, so that RestoreSavedPhysicsState makes exactly those
 * dynamic again.
 */
using System;
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;

public class Skeleton : MonoBehaviour {

	[SerializeField]
	private IK[] _ikComponents;

	[SerializeField]
	private Animator _animator;
	
	[SerializeField]
	private List<TransfromData> _transforms;

	private Vector3 _originalPosition;

	private List<Rigidbody> _kinematicRigidBodies;

	public List<TransfromData> Transforms { get { return _transforms; } set { _transforms = value; } }
	
	private void Start() {
		_originalPosition = transform.localPosition;
	}

	public void DisablePhysics(bool saveState) {
		if (_transforms == null) {
			return;
		}
		// A new list is made on each call, so only the latest call's bodies are restored; with
		// saveState false it stays empty.
		_kinematicRigidBodies = new List<Rigidbody>();
		foreach (var transformData in _transforms) {
			if (transformData == null) {
				continue;
			}
			var rigidbody = transformData.transform.GetComponent<Rigidbody>();
			// Bodies that are already kinematic are skipped and never recorded, so a restore
			// leaves them kinematic.
			if (rigidbody == null || rigidbody.isKinematic) {
				continue;
			}
			if (saveState) {
				_kinematicRigidBodies.Add(rigidbody);
			}
			rigidbody.isKinematic = true;
		}
	}

	public void RestoreSavedPhysicsState() {
		if (_kinematicRigidBodies == null) {
			return;
		}
		foreach (var rigidbody in _kinematicRigidBodies) {
			rigidbody.isKinematic = false;
		}
	}

	public void ResetSkeletonWithOffset(Vector3 offset) {
		if (_transforms == null) {
			return;
		}
		transform.localPosition = _originalPosition + offset;
		foreach (var transformData in _transforms) {
			if (transformData == null) {
				continue;
			}
			transformData.Reset();
		}
	}

	[Serializable]
	public class TransfromData {
		
		public Transform transform;
		
		public Vector3 localPosition;
		
		public Quaternion localRotation;

		public Vector3 localScale;

		public TransfromData(Transform transform) {
			this.transform = transform;
			if (transform == null) {
				return;
			}
			localPosition = transform.localPosition;
			localRotation = transform.localRotation;
			localScale = transform.localScale;
		}

		/// <summary>
		/// Re-captures the pose, so Reset returns to the latest capture.
		/// </summary>
		public void Update() {
			if (transform == null) {
				return;
			}
			localPosition = transform.localPosition;
			localRotation = transform.localRotation;
			localScale = transform.localScale;
		}

		public void Reset() {
			if (transform == null) {
				return;
			}
			transform.localPosition = localPosition;
			transform.localRotation = localRotation;
			transform.localScale = localScale;
		}

		/// <summary>
		/// Equality and hash go by Transform alone, so two entries for the same bone are equal
		/// whatever poses they hold.
		/// </summary>
		protected bool Equals(TransfromData other) {
			return Equals(transform, other.transform);
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj.GetType() != GetType()) {
				return false;
			}
			return Equals((TransfromData) obj);
		}

		public override int GetHashCode() {
			return transform != null ? transform.GetHashCode() : 0;
		}
	}
}
