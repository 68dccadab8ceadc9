/*
 * Plays the path animator forward from its start, or runs it backwards inside a tracked coroutine
 * and restores forward direction afterwards. Starting either playback first stops any backward run
 * in progress.
 */
using System;
using System.Collections;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[RequireComponent(typeof(CameraPathAnimator))]
public class CameraPathHelper : MonoBehaviour {

	[SerializeField]
	private CameraPathAnimator _cameraPathAnimator;

	private bool _isReversed;

	private Run _reversedAnimCoroutine;

	private void OnEnable() {
		if (_cameraPathAnimator == null) {
			_cameraPathAnimator = GetComponent<CameraPathAnimator>();	
		}
	}

	public void PlayAnimationFromStart() {
		if (_reversedAnimCoroutine != null) {
			_reversedAnimCoroutine.Stop();
		}
		_cameraPathAnimator.Stop();
		_cameraPathAnimator.Play();
	}

	public void PlayAnimationBackwards() {
		if (_reversedAnimCoroutine != null) {
			_reversedAnimCoroutine.Stop();
		}
		_reversedAnimCoroutine = Run.Coroutine(PlaybackwardsCoroutine(), CoroutineEndedOrStopped, CoroutineEndedOrStopped);
	}

	private IEnumerator PlaybackwardsCoroutine() {
		_cameraPathAnimator.Reverse();
		_cameraPathAnimator.Play();
		while (_cameraPathAnimator.isPlaying) {
			yield return null;
		}
	}

	/// <summary>
	/// Passed as both the end and the stop callback, so the reversal made in PlaybackwardsCoroutine
	/// is undone whether the run finishes or is stopped.
	/// </summary>
	private void CoroutineEndedOrStopped() {
		_cameraPathAnimator.Reverse();
		_reversedAnimCoroutine = null;
	}
}
