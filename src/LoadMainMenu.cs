using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that returns to the main menu through LevelManager.
/// </summary>
[RequireComponent(typeof(Button))]
public class LoadMainMenu : MonoBehaviour
{
    [SerializeField]
    private Button _button;

    private LevelManager _levelManager;

    /// <summary>
    /// LevelManager must already exist at this point. The listener is removed on disable, so
    /// enabling the object again adds it once.
    /// </summary>
    private void OnEnable()
    {
        InitializeSerializedFields();

        _levelManager = LevelManager.Instance;

        if (_button != null)
        {
            _button.onClick.AddListener(OnButtonCliked);
        }
    }

    private void OnDisable()
    {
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

    private void OnButtonCliked()
    {
        _levelManager.LoadMainMenu();
    }
}
