using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows the rate us dialog, unless the user has already rated this game.
/// </summary>
public class RateUsDialog : MonoBehaviour
{
    #region Public methods

    public void ShowDialog() {
        // A missing key reads as 0, so new users see the dialog.
        if (PlayerPrefs.GetInt(RateUsButton.UserHasAlreadyRatedPlayerPrefsKey, 0) == 0) {
            if (_rateUsDialog != null) _rateUsDialog.SetActive(true);
        }
    } 
    #endregion

    #region Serialized fields

    [SerializeField]
    private GameObject _rateUsDialog;

    #endregion
}
