/*
 * Wraps the base screen transitions in a camera path animation. On show, it plays the path and
 * checks each frame until it stops, then runs the base show. On hide, it runs the base hide first,
 * then plays the path reversed. Without an animator, only the base transitions run.
 */
using UnityEngine;
using System.Collections;
using VelraVel.Common.Runtime.Gui;

/// <summary>
/// Plays a camera animation, then a screen transition, in that order, upon screen enable/disable.
/// </summary>
public class CameraTransitionScreen : BaseScreen
{
	[SerializeField]
	private CameraPathAnimator _cameraPathAnimator;
	
	protected override IEnumerator DoShowCoroutine(bool ignoreTimeScale = true) {
		if (_cameraPathAnimator != null) {
			_cameraPathAnimator.Stop();
			_cameraPathAnimator.Play();
			while (_cameraPathAnimator.isPlaying) {
				yield return null;
			}
		}
		yield return base.DoShowCoroutine(ignoreTimeScale);
	}

	protected override IEnumerator DoHideCoroutine(bool ignoreTimeScale = true) {
		yield return base.DoHideCoroutine(ignoreTimeScale);
		if (_cameraPathAnimator != null) {
			_cameraPathAnimator.Reverse();
			_cameraPathAnimator.Play();
			while (_cameraPathAnimator.isPlaying) {
				yield return null;
			}
			// Restores the forward direction so the next show plays the path forwards again.
			_cameraPathAnimator.Reverse();
		}
	}
}
