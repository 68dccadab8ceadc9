using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UrlOpener : MonoBehaviour
{
    [SerializeField]
    private string _defaultUrl;

    [SerializeField]
    private bool _overrideForAndroid;

    [SerializeField]
    private string _androidUrl;

    [SerializeField]
    private bool _overrideForiOS;

    [SerializeField]
    private string _iOSUrl;

    private Button _button;

    private void OnValidate()
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }
    }

    /// <summary>
    /// Reset runs when the component is added, filling the button reference.
    /// </summary>
    private void Reset()
    {
        OnValidate();
    }

    private void OnEnable()
    {
        // OnValidate and Reset run only in the editor, so a built player finds the button here.
        OnValidate();
        if (_button != null)
        {
            // Paired with OnDisable so enabling again does not add a second listener.
            _button.onClick.AddListener(OpenUrl);
        }
    }

    private void OnDisable()
    {
        if (_button != null)
        {
            _button.onClick.RemoveListener(OpenUrl);
        }
    }

    public void OpenUrl()
    {
        // On its platform, the override wins whenever its flag is set and its URL is non-empty.
        // Otherwise the default is used.
        if (_overrideForAndroid && Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(_androidUrl))
        {
            Application.OpenURL(_androidUrl);
            return;
        }

        if (_overrideForiOS && Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(_iOSUrl))
        {
            Application.OpenURL(_iOSUrl);
            return;
        }

        // An empty default opens nothing.
        if (string.IsNullOrEmpty(_defaultUrl))
        {
            return;
        }

        Application.OpenURL(_defaultUrl);
    }
}
