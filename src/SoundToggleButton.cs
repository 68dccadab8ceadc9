/*
 * Flips either the music or the sound effects flag on the AudioManager singleton when its button
 * is clicked, and mirrors that flag into an animator bool. Start reads the current flag so the
 * button begins in the matching state.
 */
using UnityEngine;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;

/// <summary>  
/// A button that switches the state of a sound preference when pressed, by updating and appropriately animating
/// a reference of itself.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Button))] 
public class SoundToggleButton : MonoBehaviour
{
	#region Enums

	private enum Sound {
		Music,
		AudioFX
	}

	#endregion

	#region Serialized fields

	[SerializeField]
	private Sound 			_sound;
	[SerializeField]
	private UnityEngine.UI.Button 	_button;
	[SerializeField]
	private Animator 		_buttonAnimator;
	[SerializeField]
	private string _stateAnimatorBool = "Enabled";

	#endregion

	#region Private vars

	AudioManager _audioManager;

	#endregion

	#region Monobehaviour callbacks

	private void Start()
	{
		// Without an animator nothing is set up: there is no AudioManager lookup and no click
		// listener, so clicks do nothing.
		if(_buttonAnimator == null)
			return;
		_audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
		_button.onClick.AddListener(OnButtonClicked);
		_buttonAnimator.SetBool(_stateAnimatorBool, _sound == Sound.Music ? _audioManager.MusicOn : _audioManager.AudioOn);
	}

	#endregion

	#region Private utility methods

	private void InitializeSerializedFields()
	{
		if(_button == null)
			_button = GetComponent<UnityEngine.UI.Button>();
		if(_buttonAnimator == null)
			_buttonAnimator = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// The flag is flipped first and then read back, so the animator shows whatever value
	/// AudioManager now holds.
	/// </summary>
	private void OnButtonClicked() {
		if(_sound == Sound.Music) {
			_audioManager.MusicOn = !_audioManager.MusicOn;
			_buttonAnimator.SetBool(_stateAnimatorBool, _audioManager.MusicOn);
		}else {
			_audioManager.AudioOn = !_audioManager.AudioOn;
			_buttonAnimator.SetBool(_stateAnimatorBool, _audioManager.AudioOn);
		}
	}



	#endregion
}
