/*
 * Makes an object drift around its starting local position. At random intervals it picks a new
 * target from Perlin noise within each axis's amplitude, and every frame it eases toward that
 * target. The two noise coordinates are randomised in Start and advanced after each pick, so
 * successive targets stay related rather than jumping.
 */
using System;
using VelraVel.Common.Runtime.Attributes;
using UnityEngine;

public class HoverEffect : MonoBehaviour {

	[SerializeField]
	private float _speed;

	[SerializeField, MinMaxSlider(0, 10, 0.01f)]
	private Vector2 _waitingTimerRange;

	[SerializeField]
	private Vector2 _perlinNoiseSpeed = new Vector2(0.01f, 0.01f); 

	[SerializeField]
	private Vector3 _amplitude;

	[SerializeField, HideInInspector]
	private Transform _transform;

	private float _randomX;

	private float _randomY;

	private float _timer;

	private float _currentTime;

	private Vector3 _currentLocalPosition;

	private Vector3 _originalLocalPosition;

	private void OnValidate() {
		if (_transform == null) {
			_transform = transform;
		}
	}

	private void Reset() {
		OnValidate();
	}

	private void Start() {
		_originalLocalPosition = _transform.localPosition;
		_randomX = UnityEngine.Random.Range(0f, 1f);
		_randomY = UnityEngine.Random.Range(0f, 1f);
	}

	private void Update() {
		// _timer starts at 0, so the first frame picks a target at once; later waits are drawn
		// from the slider range.
		if (_currentTime >= _timer) {
			_currentLocalPosition = GeneratePosition();
			_currentTime = 0;
			_timer = UnityEngine.Random.Range(_waitingTimerRange.x, _waitingTimerRange.y);
		}
		_currentTime += Time.deltaTime;
		// Moving speed times frame time of the remaining distance each frame means a target may be
		// replaced before it is reached.
		_transform.localPosition = Vector3.Lerp(_transform.localPosition, _currentLocalPosition, Time.deltaTime * _speed);
	}

	private Vector3 GeneratePosition() {
		Vector3 position = _transform.localPosition;
		// An axis with near-zero amplitude keeps its current value, not the original. Otherwise
		// noise in 0..1 is scaled and signed, e.g. noise 0.4, amplitude 2 and sign -1 give
		// original x minus 0.8; the offset sample points give each axis and sign separate values.
		if (Math.Abs(_amplitude.x) > 0.001f) {
			float newX = Mathf.PerlinNoise(_randomX, _randomY);
			float sign = Mathf.PerlinNoise(_randomX + 307, _randomY + 307) < 0.5f ? -1f : 1f;
			position.x = _originalLocalPosition.x + (newX * _amplitude.x * sign); 
		}
		if (Math.Abs(_amplitude.y) > 0.001f) {
			float newY = Mathf.PerlinNoise(_randomX + 101, _randomY + 101);
			float sign = Mathf.PerlinNoise(_randomX + 311, _randomY + 311) < 0.5f ? -1f : 1f;
			position.y = _originalLocalPosition.y + (newY * _amplitude.y * sign);
		}
		if (Math.Abs(_amplitude.z) > 0.001f) {
			float newZ = Mathf.PerlinNoise(_randomX + 103, _randomY + 103);
			float sign = Mathf.PerlinNoise(_randomX + 313, _randomY + 313) < 0.5f ? -1f : 1f;
			position.z = _originalLocalPosition.z + (newZ * _amplitude.z * sign);
		}
		_randomX += _perlinNoiseSpeed.x;
		_randomY += _perlinNoiseSpeed.y;
		return position;
	}
}
