/*
 * A persistent header screen whose DropDown sets a named animator bool, enabling the animator
 * first so a disabled one still reacts.
 */
using UnityEngine;
using VelraVel.Common.Runtime.Gui;

public class GameHeaderScreen : BaseScreen
{
	[SerializeField]
	private string _dropDownAnimatorBool = "DropDown";
	public override bool IsPersistent {
		get {
			return true;
		}
	}

	public void DropDown(bool dropDown) {
		if(_animator == null)
			return;
		_animator.enabled = true;
		_animator.SetBool(_dropDownAnimatorBool, dropDown);
	}
}
