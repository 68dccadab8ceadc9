/*
 * A persistent settings overlay opened and closed by Toggle, which is ignored mid-transition. At
 * Start it subscribes to the begin-transition-out event of every other screen in the
 * ScreenController, so navigating away hides settings. A transition by the current modal screen is
 * exempt and leaves settings open.
 */
using VelraVel.Common.Runtime.Gui;
using UnityEngine;

public class SettingsScreen : BaseScreen
{
	[SerializeField]
	private ScreenController _screenController;

	public override bool IsPersistent {
		get {
			return true;
		}
	}
	//Subscribe to the transition begin out event of other screens.
	//Hide the settings screen when they hide.
	private void Start() {
		InitializeSerializedFields();
		// Without a controller or screen list, settings never hides automatically.
		if(_screenController == null || _screenController.Screens == null)
			return;
		foreach (BaseScreen screen in _screenController.Screens.Values) {
			if(screen == this)
				continue;
			screen.OnBeginTransitionOut.AddListener(OnOtherScreenBeginTransitionOut);
		}
	}

	public void Toggle() {
		if(IsTransitioning)
			return;
		if(IsActive)
			Hide();
		else
			Show();
	}

	private void InitializeSerializedFields() {
		if(_screenController == null)
			_screenController = FindObjectOfType<ScreenController>();
	}
	
	private void OnOtherScreenBeginTransitionOut(BaseScreen screen) {
		if(screen == _screenController.ModalScreen)
			return;
		Hide();
	}
}
