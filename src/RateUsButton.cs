/*
 * Opens the store rating URL from OtherSettings on click and records in PlayerPrefs that the user
 * has rated. RateUsAnimator and RateUsDialog read that flag to stop prompting.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary>
/// Opens an URL, specified in OtherSettings, representing the store page of this game.
/// </summary>
public class RateUsButton : MonoBehaviour
{
	public const string UserHasAlreadyRatedPlayerPrefsKey = "user-has-already-rated";
	[SerializeField]
	private Button _button;
	
	private void OnValidate ()
	{
		
		if(_button == null) {
			
			_button = GetComponent<Button>();
		}
	}
	
	private void Reset ()
	{
		
		OnValidate();
	}
	
	
	private void OnEnable () {
		
		if(_button == null)
			return;
		_button.onClick.AddListener(GoToRateUsPage);		
	}
	
	
	private void OnDisable () {
		
		if(_button == null)
			return;
		_button.onClick.RemoveListener(GoToRateUsPage);
	}
	
	public void GoToRateUsPage() {
		
		string rateUsUrl = OtherSettings.RateUsUrl;
		if(string.IsNullOrEmpty(rateUsUrl))
			return;
		Application.OpenURL(rateUsUrl);
		// The flag is written only when a URL existed and was opened. Save persists it at once
		// rather than waiting for shutdown.
		PlayerPrefs.SetInt(UserHasAlreadyRatedPlayerPrefsKey, 1);
		PlayerPrefs.Save();
	}
}
