/*
 * Counts flips from the bike body's Z Euler angle. Passing through 210–220 degrees arms a flip; a
 * later reading above 320 counts a backflip, and one below 30 counts a frontflip. Each flip raises
 * its event. Counts go to a per-level record only if the level manager was initialized at Start,
 * and that record is saved when the active scene changes.
 */
using VelraVel.Common.Runtime.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class StuntCounter : MonoBehaviour
{
    [SerializeField] private BikeController _bikeController;
    [SerializeField] private UnityEvent _onFrontFlipEvent;
    [SerializeField] private UnityEvent _onBackFlipEvent;

    private bool _possibleFlip;
    private LevelStuntCount _stuntCount;

    private void Start()
    {
        InitializeSerializedFields();
        
        var levelManager = SingletonMonoBehaviour<LevelManager>.Instance;
        
        // Without an initialized level, the record and scene hook are skipped, so flips still
        // raise events but are never counted or saved.
        if (!levelManager.Initialized)
        {
            return;
        }

        _stuntCount = new LevelStuntCount(levelManager.CurrentLevelData.UniqueId);
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
    }

    private void Update()
    {
        if (_bikeController.Body == null)
        {
            return;
        }

        // Both ends of the window are exclusive: 215 arms a flip, while 210 and 220 do not.
        if (_bikeController.Body.rotation.eulerAngles.z > 210)
        {
            if (_bikeController.Body.rotation.eulerAngles.z < 220)
            {
                _possibleFlip = true;
            }
        }

        // Trace: arming at 215 and then reading 330 counts a backflip and disarms; reading 25
        // instead counts a frontflip. The flag clears first, so one arming yields at most one
        // flip.
        if (_bikeController.Body.rotation.eulerAngles.z > 320 && _possibleFlip)
        {
            _possibleFlip = false;
            if (_stuntCount != null)
            {
                _stuntCount.IncrementBackflip();
            }
            _onBackFlipEvent.Invoke();
        }

        if (_bikeController.Body.rotation.eulerAngles.z < 30 && _possibleFlip)
        {
            _possibleFlip = false;
            if (_stuntCount != null)
            {
                _stuntCount.IncrementFrontflip();
            }
            _onFrontFlipEvent.Invoke();
        }
    }

    private void InitializeSerializedFields()
    {
        if (_bikeController == null)
        {
            _bikeController = FindObjectOfType<BikeController>();
        }
    }

    private void OnActiveSceneChanged(Scene firstScene, Scene scene)
    {
        if (_stuntCount == null)
        {
            return;
        }
        
        _stuntCount.Save();
        // Leaving the level destroys this counter, so it saves once and stops listening.
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }
}
