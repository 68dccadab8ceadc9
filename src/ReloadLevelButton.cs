/*
 * Button that replays LevelManager's last played level. If LevelManager isn't initialized yet, a
 * click is held until OnLevelsInitialized fires.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ReloadLevelButton : MonoBehaviour
{
    [SerializeField]
    private Button _button;

    /// <summary>
    /// Set by a click made before initialization, then read when OnLevelsInitialized fires.
    /// </summary>
    private bool _waitingForLevelManager;
    private LevelManager _levelManager;

    private void OnEnable()
    {
        InitializeSerializedFields();
        _levelManager = LevelManager.Instance;
        _levelManager.OnLevelsInitialized += OnLevelsInitialized;

        if (_button != null)
        {
            _button.onClick.AddListener(OnButtonCliked);
        }
    }

    private void OnDisable()
    {
        if (_levelManager == null)
        {
            // Skips cleanup when OnEnable never got the manager.
            return;
        }

        _levelManager.OnLevelsInitialized -= OnLevelsInitialized;

        if (_button != null)
        {
            _button.onClick.RemoveListener(OnButtonCliked);
        }
    }

    private void InitializeSerializedFields()
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }
    }

    private void OnLevelsInitialized()
    {
        if (_waitingForLevelManager)
        {
            // ReloadLevel does nothing until a level has been started in this session, because
            // _lastPlayedLevel starts unset.
            _levelManager.ReloadLevel();
        }
    }

    private void OnButtonCliked()
    {
        if (!_levelManager.Initialized)
        {
            _waitingForLevelManager = true;
        }
        else
        {
            _levelManager.ReloadLevel();
        }
    }
}
