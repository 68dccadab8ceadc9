/*
 * Queues text changes so that each plays a grow-and-shrink pulse and swaps in its text as the
 * pulse starts. Each UpdateText adds a text and a paused tween, and each finished tween starts the
 * next one, so pulses never overlap.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TextMeshScaleUpdateEffect : TextUpdateEffect {

	[SerializeField]
	private float _delay;

	[SerializeField]
	private TMP_Text _textMesh;

	[SerializeField]
	private TextMeshProScaleHelper _scaleHelper;


	[SerializeField]
	private float _scale = 1.5f;

	[SerializeField]
	private float _duration = 1;

	private readonly Queue<string> _textQueue = new Queue<string>();
	private readonly Queue<Tween> _tweenQueue = new Queue<Tween>();


	public override void UpdateText(string text) {

		InitializeSerializedFields();
		_textQueue.Enqueue(text);
		
		// Two yoyo loops of half the duration make one pulse of _duration; SetUpdate(true) runs it
		// on unscaled time, so it plays even when timeScale is zero.
		var tween = _scaleHelper.DoScale(_scale, _duration*0.5f)
									.SetEase(Ease.InCubic)
									.SetLoops(2, LoopType.Yoyo)
									.SetUpdate(true)
									.OnStart(UpdateText)
									.OnComplete(LaunchNextTween)
									.Pause();
		_tweenQueue.Enqueue(tween);
		// Only a tween arriving at an empty queue starts at once, and only it gets _delay.
		if (_tweenQueue.Count == 1) {
			tween.SetDelay(_delay);
			tween.Play();
		}
	}

	private void InitializeSerializedFields() {
		if (_textMesh == null) {
			_textMesh = GetComponent<TMP_Text>();
		}
		if (_scaleHelper == null && _textMesh != null) {
			_scaleHelper = _textMesh.gameObject.GetComponent<TextMeshProScaleHelper>();
		}
	}

	private void UpdateText() {
		_textMesh.text = _textQueue.Dequeue();
	}

	private void LaunchNextTween() {
		_tweenQueue.Dequeue();
		var nextTween = _tweenQueue.Count > 0 ? _tweenQueue.Peek() : null;
		if (nextTween != null) {
			nextTween.Play();
		}
	}
}
