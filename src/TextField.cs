using TMPro;
using UnityEngine;

/// <summary>
/// A text shown through the TMP_Text on the same object.
/// </summary>
public class TextField : MonoBehaviour
{
    private TMP_Text _textComponent;

    /// <summary>
    /// The shown text.
    /// </summary>
    public string text
    {
        get { return TextComponent.text; }
        set { TextComponent.text = value; }
    }

    private TMP_Text TextComponent
    {
        get
        {
            if (_textComponent == null)
            {
                _textComponent = GetComponent<TMP_Text>();
            }
            return _textComponent;
        }
    }
}
