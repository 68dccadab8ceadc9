/*
 * Asks for confirmation before navigating. ShowPrompt loads a popup from a resource path and wires
 * accept to NavigateToScreen, while reject and background taps invoke _onPromptRejected. Accepted
 * navigation works like ScreenNavigatorButton, either modal or full.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VelraVel.Common.Runtime.Gui;

public class ScreenNavigatorPrompt : MonoBehaviour
{
	[SerializeField]
	private bool	  			_isModal;
	[SerializeField]
	private ScreenIndex 		_screen;
	[SerializeField]
	string _popupRessourcePath = "Default Popup";
	[SerializeField]
	private UnityEvent 			_onPromptRejected;


	private ScreenController 	_screenController;

	public void ShowPrompt()
	{
		if(!IsScreenControllerAvailable() || string.IsNullOrEmpty(_popupRessourcePath))
			return;
		PopupManager.GetPopupInstance(this, _popupRessourcePath).SetAcceptButtonCallback(NavigateToScreen).SetRejectButtonCallback(HandleRejection).SetBackgroundButtonCallback(HandleRejection).Show();
	}
	
	public void NavigateToScreen()
	{
		if(!IsScreenControllerAvailable())
			return;
		if(_isModal)
		{
			_screenController.ShowModalScreen(_screen);
			return;
		}
		_screenController.ShowScreen(_screen);
	}
	
	public void HandleRejection()
	{
		_onPromptRejected.Invoke();
	}
	
	/// <summary>
	/// Searches the scene on each call until a ScreenController is found, then reuses it. With none
	/// found, both prompting and navigation do nothing.
	/// </summary>
	private bool IsScreenControllerAvailable()
	{
		if(_screenController == null)
			_screenController = FindObjectOfType<ScreenController>();
		return _screenController != null;
	}
}
