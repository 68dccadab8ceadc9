/*
 * At Start, shows the rate prompt only if the inspector flag allows it and RateUsButton's rated
 * key is unset; a missing key reads as 0.
 */
using UnityEngine;
using VelraVel.Common.Runtime.Gui;

public class RateUsAnimator : MonoBehaviour
{
	[SerializeField]
	private bool _showPrompt;
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private string _showPromptBoolParam;
	void Start () {
		if(_animator == null || string.IsNullOrEmpty(_showPromptBoolParam))
			return;
		_showPrompt &= PlayerPrefs.GetInt(RateUsButton.UserHasAlreadyRatedPlayerPrefsKey, 0) == 0;
		_animator.SetBool(_showPromptBoolParam, _showPrompt);
	}
}
