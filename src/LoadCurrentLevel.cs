/*
 * Button that starts LevelManager's current level. If LevelManager isn't initialized yet, a click
 * is held until OnLevelsInitialized fires.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LoadCurrentLevel : MonoBehaviour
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
        // LevelManager.Instance must be reachable here; subscribing on enable, before any click,
        // means a held click isn't lost.
        _levelManager = LevelManager.Instance;
        _levelManager.OnLevelsInitialized += OnLevelsInitialized;

        if (_button != null)
        {
            _button.onClick.AddListener(OnButtonClicked);
        }
    }

    private void OnDisable()
    {
        // Skips cleanup when OnEnable never got the manager.
        if (_levelManager == null)
        {
            return;
        }

        _levelManager.OnLevelsInitialized -= OnLevelsInitialized;

        if (_button != null)
        {
            _button.onClick.RemoveListener(OnButtonClicked);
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
            _levelManager.LoadCurrentLevel();
        }
    }

    private void OnButtonClicked()
    {
        if (!_levelManager.Initialized)
        {
            _waitingForLevelManager = true;
        }
        else
        {
            _levelManager.LoadCurrentLevel();
        }
    }
}
