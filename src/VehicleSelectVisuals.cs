/*
 * Shows the selected vehicle skin's cost and locked state. It listens to the manager singleton's
 * OnSkinSelected event, writes the prefixed cost to a text field and sets an animator bool.
 */
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

public class VehicleSelectVisuals : MonoBehaviour {
	
	[SerializeField]
	private TextField _costTextField;

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private string _costTextPrefix = "$";

	[SerializeField]
	private string _lockedBoolAnimatorParam = "Locked";
	
	private VehicleSelectManager _vehicleSelectManager;


	private void Reset() {
		InitializeSerializedFields();
	}

	private void OnValidate() {
		InitializeSerializedFields();
	}

	private void InitializeSerializedFields() {
		if (_animator == null) {
			_animator = GetComponent<Animator>();
		}
	}

	private void Start() {
		// Applies any skin that is already selected, so the display is right even if the selection
		// came before Start.
		_vehicleSelectManager = SingletonMonoBehaviour<VehicleSelectManager>.Instance;
		_vehicleSelectManager.OnSkinSelected += OnSkinSelected;

		if (_vehicleSelectManager.SelectedItem != null) {
			OnSkinSelected(_vehicleSelectManager.SelectedItem);
		} 
	}

	/// <summary>
	/// Start subscribes the first time; enabling again after a disable subscribes once more.
	/// </summary>
	private void OnEnable() {
		if (_vehicleSelectManager == null) {
			return;
		}
		_vehicleSelectManager.OnSkinSelected += OnSkinSelected;
	}

	private void OnDisable() {
		if (_vehicleSelectManager == null) {
			return;
		}
		_vehicleSelectManager.OnSkinSelected -= OnSkinSelected;
	}

	private void OnSkinSelected(VehicleSkinItem selectedSkin) {
		if (_costTextField != null) {
			// The cost is appended to the prefix, e.g. "$" and 250 give "$250".
			_costTextField.text = _costTextPrefix + selectedSkin.Cost;
		}
		// Without an animator or a parameter name, only the cost text is updated.
		if (_animator == null || string.IsNullOrEmpty(_lockedBoolAnimatorParam)) {
			return;
		}
		_animator.SetBool(_lockedBoolAnimatorParam, selectedSkin.Locked);
	}
}
