/*
 * Wires its Button to open OtherSettings.AboutUsUrl and does nothing while that URL is empty.
 * OnValidate and Reset fill the button reference in the editor. The click listener is added on
 * enable and removed on disable, so repeated enables don't stack listeners.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary>
/// Opens an URL, specified in OtherSettings, representing the more games webpage.
/// </summary>
public class MoreGamesButton : MonoBehaviour
{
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
		_button.onClick.AddListener(GoToMoreGamesPage);		
	}


	private void OnDisable () {
		
		if(_button == null)
			return;
		_button.onClick.RemoveListener(GoToMoreGamesPage);
	}

	public void GoToMoreGamesPage() {


		string moreGamesUrl = OtherSettings.AboutUsUrl;
		if(string.IsNullOrEmpty(moreGamesUrl))
			return;
		Application.OpenURL(moreGamesUrl);
		
	}
	public void ShowAds() {
		AdvertManager.Instance.ShowInterstitial();
	}
}
