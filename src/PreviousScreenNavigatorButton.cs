/*
 * On click, asks a ScreenController to go back: it hides an open modal screen if there is one,
 * otherwise it pops the screen stack. Missing references are looked up on every enable, taking
 * this object's Button and the first ScreenController found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary>
/// Handles navigation to the previous screen, upon button being pressed.
/// </summary>
public class PreviousScreenNavigatorButton : MonoBehaviour
{
	[SerializeField]
	private ScreenController _screenController;
	[SerializeField]
	private Button _button;
	
	private void OnEnable() {
		InitializeSerializedFields();
		if(_button)
			_button.onClick.AddListener(OnButtonClick);
	}

	private void OnDisable() {
		if(_button)
			_button.onClick.RemoveListener(OnButtonClick);
	}
	
	private void InitializeSerializedFields() {
		if(_button == null)
			_button = GetComponent<Button>();
		if(_screenController == null)
			_screenController = FindObjectOfType<ScreenController>();
	}
	
	private void OnButtonClick() {
		if(_screenController == null)
			return;
		_screenController.ShowPreviousScreen();
	}
}
