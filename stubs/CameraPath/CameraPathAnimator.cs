// Stand-in for the Camera Path animation package's CameraPathAnimator: plain; a play lasts a set
// number of frames and moves no camera.
using UnityEngine;

/// <summary>
/// Plays a camera path forwards or, after Reverse, backwards.
/// </summary>
public class CameraPathAnimator : MonoBehaviour
{
    [SerializeField]
    private int _playFrames = 30;

    private int _framesLeft;
    private bool _reversed;

    /// <summary>
    /// True from Play until the play's frames have run or Stop.
    /// </summary>
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Starts a play.
    /// </summary>
    public void Play()
    {
        isPlaying = true;
        _framesLeft = _playFrames;
        Debug.Log("CameraPathAnimator: playing " + name + (_reversed ? " backwards" : " forwards"));
    }

    /// <summary>
    /// Ends the play.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
    }

    /// <summary>
    /// Flips the direction of later plays.
    /// </summary>
    public void Reverse()
    {
        _reversed = !_reversed;
    }

    private void Update()
    {
        if (isPlaying && --_framesLeft <= 0)
        {
            isPlaying = false;
        }
    }
}
