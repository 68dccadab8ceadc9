/*
 * On click, sends a ScreenController to a configured screen index, either as a modal over the
 * current screen or as a full navigation. Full navigation hides any modal and pushes the index on
 * the back stack, while a modal leaves the stack alone. Missing references are looked up on each
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
/// <summary>
/// Makes button switch to another screen when button is pressed
/// </summary>
public class ScreenNavigatorButton : MonoBehaviour
{
	[SerializeField]
	private bool _isModal;
	[SerializeField]
	private ScreenIndex _screen;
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
		if(_isModal) {
			_screenController.ShowModalScreen(_screen);
			return;
		}
		_screenController.ShowScreen(_screen);
	}
}
