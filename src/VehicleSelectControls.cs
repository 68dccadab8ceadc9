/*
 * Connects the skin-browsing UI to the VehicleSelectManager singleton. Start applies the saved
 * skin, raises the locked or available event for it, subscribes to selection changes and finds the
 * current index. Next and previous pass a shifted index through WrapIndex and ask the manager to
 * select it. Each selection comes back through OnSkinSelected and raises the matching event.
 */
using UnityEngine;
using UnityEngine.Events;

public class VehicleSelectControls : MonoBehaviour
{
    [SerializeField] private UnityEvent _onSelectedLockedItem;
    [SerializeField] private UnityEvent _onSelectedAvailableItem;

    private int _selectedIndex;
    private VehicleSelectManager _vehicleSelectManager;

    private void Start()
    {
        _vehicleSelectManager = VelraVel.Common.Runtime.Utils.SingletonMonoBehaviour<VehicleSelectManager>.Instance;
        _vehicleSelectManager.ApplySelectedSkin();
        InvokeSelectionEvents(_vehicleSelectManager.SelectedItem);
        _vehicleSelectManager.OnSkinSelected += InvokeSelectionEvents;
        _selectedIndex = 0;
        
        // Linear search for the selected item; if none matches, the index ends at Count.
        while (_selectedIndex < _vehicleSelectManager.VehicleSkinItems.Count)
        {
            if (_vehicleSelectManager.VehicleSkinItems[_selectedIndex] == _vehicleSelectManager.SelectedItem)
            {
                break;
            }

            _selectedIndex++;
        }
    }

    /// <summary>
    /// Start subscribes the first time; enabling again after a disable subscribes once more.
    /// </summary>
    private void OnEnable()
    {
        // Null on the first enable, which runs before Start sets the manager.
        if (_vehicleSelectManager == null)
        {
            return;
        }

        _vehicleSelectManager.OnSkinSelected += InvokeSelectionEvents;
    }

    private void OnDisable()
    {
        if (_vehicleSelectManager == null)
        {
            return;
        }

        _vehicleSelectManager.OnSkinSelected -= InvokeSelectionEvents;
    }

    /// <summary>
    /// Passes to the manager, which acts only on a locked selection and notifies listeners on
    /// success.
    /// </summary>
    public void PurchaseCurrentSkin()
    {
        _vehicleSelectManager.UnlockSelectedSkin();
    }

    public void ShowNext()
    {
        _selectedIndex = VelraVel.Common.Runtime.Utils.Utils.WrapIndex(_selectedIndex + 1, _vehicleSelectManager.VehicleSkinItems.Count);
        _vehicleSelectManager.SelectSkin(_selectedIndex);
    }

    public void ShowPrevious()
    {
        _selectedIndex = VelraVel.Common.Runtime.Utils.Utils.WrapIndex(_selectedIndex - 1, _vehicleSelectManager.VehicleSkinItems.Count);
        _vehicleSelectManager.SelectSkin(_selectedIndex);
    }

    /// <summary>
    /// A null skin raises neither event.
    /// </summary>
    private void InvokeSelectionEvents(VehicleSkinItem selectedSkin)
    {
        if (selectedSkin == null)
        {
            return;
        }

        if (selectedSkin.Locked)
        {
            _onSelectedLockedItem.Invoke();
        }
        else
        {
            _onSelectedAvailableItem.Invoke();
        }
    }
}
