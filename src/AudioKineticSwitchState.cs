/*
 * Sets the sound engine state group named in the inspector to whatever state name the caller
 * passes.
 */
using UnityEngine;

public class AudioKineticSwitchState : MonoBehaviour {

	[SerializeField]
	private string _stateGroupName;

	public void SetState(string state) {
		AkSoundEngine.SetState(_stateGroupName, state);
	}
}
