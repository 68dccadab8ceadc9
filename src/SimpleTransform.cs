/*
 * Immutable snapshot of a Transform's local scale, position and rotation, copied as struct values
 * so that later changes do not affect it. The implicit conversion lets a Transform be passed in
 * directly.
 */
using UnityEngine;

public struct SimpleTransform {

	public readonly Vector3 Scale;
	public readonly Vector3 Position;
	public readonly Quaternion Rotation;

	public SimpleTransform(Transform transform) {
		Scale = transform.localScale;
		Position = transform.localPosition;
		Rotation = transform.localRotation;
	}

	public override string ToString() {
		return string.Format("Position: {0}, Rotation: {1}, Scale: {2},", Position, Rotation, Scale);
	}
	
	public static implicit operator SimpleTransform(Transform transform) {
		return new SimpleTransform(transform);
	}	
}
