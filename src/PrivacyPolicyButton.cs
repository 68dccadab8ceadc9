/*
 * Wires its Button to open OtherSettings.PrivacyPolicyUrl and ignores clicks while that URL is
 * empty. OnValidate and Reset fill the button reference in the editor. The listener is added on
 * enable and removed on disable, keeping one subscription at a time.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary>
/// Opens an URL, specified in OtherSettings, representing the privacy policy webpage of this game.
/// </summary>
public class PrivacyPolicyButton : MonoBehaviour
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
		_button.onClick.AddListener(GoToPrivacyPolicyPage);		
	}


	private void OnDisable () {
		
		if(_button == null)
			return;
		_button.onClick.RemoveListener(GoToPrivacyPolicyPage);
	}

	public void GoToPrivacyPolicyPage() {


		string privacyPageUrl = OtherSettings.PrivacyPolicyUrl;
		if(string.IsNullOrEmpty(privacyPageUrl))
			return;
		Application.OpenURL(privacyPageUrl);
		
	}
}
