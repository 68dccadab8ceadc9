using System.Collections;
using System.Collections.Generic;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;
using Rewired;
using UnityEngine;

/// <summary>
/// Handles navigation between, and pop up display of, different screens.
/// It is meant to receive navigation calls from ScreenNavigatorButton and PreviousScreenNavigatorButton.
/// </summary>
public class ScreenController : MonoBehaviour
{
	/// <summary>
	/// Rewired action id used as the back input, handled like the previous-screen button.
	/// </summary>
	private const int BackActionId = 8;

	/// <summary>
	/// A dictionary of ScreenIndex-BaseScreen pairs, where the 'key' represents a human readable index of a screen,
	/// and the 'value' references the screen unique game object.
	/// The index is used to navigate screens (mainly via UI from a ScreenNavigatorButton),
	/// using a ScreenController.
	/// </summary>
	[SerializeField]
	protected ScreenIndexToBaseScreenDictionary _screens;

	protected Player _playerInput;

	/// <summary>
	/// For popups, i.e. displayed on top of existing screens   
	/// </summary>
	protected BaseScreen _modalScreen;

	protected BaseScreen _currentScreen;

	protected BaseScreen _previousScreen;

	protected ScreenIndex _currentScreenIndex;

	/// <summary>
	/// Holds the indices of shown screens; the bottom entry is the starting screen and is never
	/// popped.
	/// </summary>
	protected Stack<ScreenIndex> _screenStack = new Stack<ScreenIndex>();

	public BaseScreen ModalScreen {
		get { return _modalScreen; }
	}

	public ScreenIndexToBaseScreenDictionary Screens {
		get { return _screens; }
	}
	
	protected virtual void Start() {
		_playerInput = SingletonMonoBehaviour<GameInputManager>.Instance.MainPlayer;
		InitializeScreenStack();
	}
	
	protected virtual void Update() {
		if(_playerInput.GetButtonUp(BackActionId)) {
			ShowPreviousScreen();
		}
	}

	/// <summary>
	/// Any open popup is closed first; choosing the screen already shown changes nothing and pushes
	/// nothing.
	/// </summary>
	public void ShowScreen(ScreenIndex screenIndex) {
		if(!_screens.ContainsKey(screenIndex))
			return;
		HideModalScreen();
		_currentScreenIndex = screenIndex;
		BaseScreen selectedScreen = _screens[screenIndex];
		if(_currentScreen == selectedScreen)
			return;
		ShowScreen(selectedScreen);
		_screenStack.Push(screenIndex);
	}
	
	public void ShowModalScreen(ScreenIndex screenIndex) {
		if(!_screens.ContainsKey(screenIndex))
			return;
		BaseScreen selectedScreen = _screens[screenIndex];
		if(_modalScreen == selectedScreen)
			return;
		HideModalScreen();
		_modalScreen = selectedScreen;
		_modalScreen.Show();
	}

	public void HideModalScreen() {
		if(_modalScreen == null)
			return;
		_modalScreen.Hide();
		_modalScreen = null;
	}

	/// <summary>
	/// Back closes an open popup before touching the stack.
	/// </summary>
	public void ShowPreviousScreen()
	{
		//If modal screen, hide that first, and then do stack 
		if(_modalScreen != null) {
			HideModalScreen();
			return;
		}
		
		// Assumes InitializeScreenStack pushed a starting screen; with an empty stack Pop would
		// throw.
		if(_screenStack.Count == 1)
			return;
		
		_screenStack.Pop();
		// The index stays on the stack because it is the screen now being shown.
		_currentScreenIndex = _screenStack.Peek();
		if(!_screens.ContainsKey(_currentScreenIndex))
			return;
		ShowScreen(_screens[_currentScreenIndex]);
	}
	
	/// <summary>
	/// Takes the active non-persistent screen as the starting screen; a null entry stops the scan
	/// for all later entries.
	/// </summary>
	private void InitializeScreenStack() {
		foreach (KeyValuePair<ScreenIndex,BaseScreen> screenWithIndex in _screens) {
			BaseScreen screen = screenWithIndex.Value;
			if(screen == null)
				return;
			if(!screen.IsActive)
				continue;
			if(screen.IsPersistent)
				continue;
			if(_currentScreen != null)
				Debug.Log("You have more than one active, non persistent screen in the scene");
			_currentScreen = screen;
			_currentScreenIndex = screenWithIndex.Key;
			_screenStack.Push(_currentScreenIndex);
		}
	}

	/// <summary>
	/// The new screen is shown only after the old one finishes its out transition.
	/// </summary>
	private void ShowScreen(BaseScreen screen) {
		_previousScreen = _currentScreen;
		_currentScreen = screen;
		if(_previousScreen != null)	{
			_previousScreen.OnFinishTransitionOut.AddListener(OnScreenFinishedTransitionOut);
			_previousScreen.Hide();
		} else
			_currentScreen.Show();
	}
	
	/// <summary>
	/// The listener is removed from the screen that finished, even one that a later navigation
	/// stopped waiting on.
	/// </summary>
	private void OnScreenFinishedTransitionOut(BaseScreen screen) {
		_currentScreen.Show();
		screen.OnFinishTransitionOut.RemoveListener(OnScreenFinishedTransitionOut);
		if (_previousScreen == screen) {
			_previousScreen = null;
		}
	}
}
