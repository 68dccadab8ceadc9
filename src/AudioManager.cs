using UnityEngine;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Starts the game's sound and keeps the music and sound preferences in PlayerPrefs (both on by
/// default), applying each through the Wwise states.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    private const string MusicOnKey = "music-on";
    private const string AudioOnKey = "audio-on";

    private AudioKineticSettings _audioSettings;

    /// <summary>
    /// Whether music plays; setting it saves and applies it.
    /// </summary>
    public bool MusicOn
    {
        get { return PlayerPrefs.GetInt(MusicOnKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(MusicOnKey, value ? 1 : 0);
            PlayerPrefs.Save();
            _audioSettings.SetMusicState(value);
        }
    }

    /// <summary>
    /// Whether sound effects play; setting it saves and applies it.
    /// </summary>
    public bool AudioOn
    {
        get { return PlayerPrefs.GetInt(AudioOnKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(AudioOnKey, value ? 1 : 0);
            PlayerPrefs.Save();
            _audioSettings.SetAudioState(value);
        }
    }

    /// <summary>
    /// Loads the main bank, applies the saved preferences, then starts music and ambient sounds.
    /// </summary>
    protected override void Initialise()
    {
        _audioSettings = ResourceSingleton<AudioKineticSettings>.Instance;
        _audioSettings.LoadMainSoundBank();
        _audioSettings.SetMusicState(MusicOn);
        _audioSettings.SetAudioState(AudioOn);
        _audioSettings.PlayMusic(gameObject);
        _audioSettings.PlayAmbientSounds(gameObject);
    }
}
