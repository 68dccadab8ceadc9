/*
 * Keeps the sound engine names in a settings asset that is loaded as a singleton, and wraps the
 * calls that use them. It loads the main sound bank, posts the music and ambient events on a given
 * game object, and switches the music and audio state groups between their on and off states. Each
 * method returns silently when a name it needs is null or empty, so clearing a field in the
 * inspector turns that feature off.
 */
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[ResourceSingleton("Assets/Resources/Settings", false)]
public class AudioKineticSettings : ResourceSingleton<AudioKineticSettings> {

	[SerializeField,Header("Main Soundbank")]
	private string _mainSoundBankName = "Main_SoundBank";

	[SerializeField,Header("Music Settings")]
	private string _musicEventName = "Start_Music";

	[SerializeField]
	private string _musicStateGroupName = "Music_State";

	[SerializeField]
	private string _musicOnStateName = "ON";

	[SerializeField]
	private string _musicOffStateName = "OFF";

	[SerializeField, Header("Audio Settings")]
	private string _ambientSoundEventName = "Start_Ambient_Sounds";

	[SerializeField]
	private string _audioStateGroupName = "Audio_State";

	[SerializeField]
	private string _audioOnStateName = "ON";

	[SerializeField]
	private string _audioOffStateName = "OFF";


	public void LoadMainSoundBank() {
		if (string.IsNullOrEmpty(_mainSoundBankName)) {
			return;
		}
		AkBankManager.LoadBank(_mainSoundBankName, false, false);
	}

	public void PlayMusic(GameObject go) {
		if (string.IsNullOrEmpty(_musicEventName)) {
			return;
		}
		AkSoundEngine.PostEvent(_musicEventName, go);
	}

	public void PlayAmbientSounds(GameObject go) {
		if (string.IsNullOrEmpty(_ambientSoundEventName)) {
			return;
		}
		AkSoundEngine.PostEvent(_ambientSoundEventName, go);
	}

	public void SetAudioState(bool enabled) {
		if (string.IsNullOrEmpty(_audioStateGroupName)) {
			return;
		}

		// Both state names must be set, or no state is sent at all; with enabled true but an empty
		// off name, the call still does nothing.
		if (string.IsNullOrEmpty(_audioOnStateName) || string.IsNullOrEmpty(_audioOffStateName)) {
			return;
		}

		AkSoundEngine.SetState(_audioStateGroupName, enabled ? _audioOnStateName : _audioOffStateName);
	}

	public void SetMusicState(bool enabled) {
		if (string.IsNullOrEmpty(_musicStateGroupName)) {
			return;
		}

		if (string.IsNullOrEmpty(_musicOnStateName) || string.IsNullOrEmpty(_musicOffStateName)) {
			return;
		}

		AkSoundEngine.SetState(_musicStateGroupName, enabled ? _musicOnStateName : _musicOffStateName);
	}
}
