/*
 * Abstract ScriptableObject base declaring Initialise and UpdateTime for subclasses, with a
 * serialized long delay edited through a TimeSpan attribute.
 */
using VelraVel.Common.Runtime.Attributes;
using UnityEngine;

public abstract class IRealtime : ScriptableObject {

	[SerializeField, TimeSpan]
	protected long _delay;

	public abstract void Initialise();

	public abstract void UpdateTime();
}
