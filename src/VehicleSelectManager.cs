/*
 * A singleton that owns the selected vehicle skin and the last unlocked one. Initialise restores
 * the saved id from obscured prefs, picks an unlocked fallback and hooks level loading. Selection
 * writes the skin texture onto the shared vehicle material and raises OnSkinSelected. A locked
 * skin can be selected to preview but is not saved, and a level load reverts to the last unlocked
 * skin. Buying the selected skin spends currency, logs analytics and saves it.
 */
using VelraVel.Common.Runtime.Utils;
using System;
using System.Collections.Generic;

public class VehicleSelectManager : SingletonMonoBehaviour<VehicleSelectManager>
{
    private StoreAnalytics _storeAnalytics;

    private VehicleSkinItem _selectedItem;
    /// <summary>
    /// Only unlocked skins are ever assigned here, so it is either null or unlocked.
    /// </summary>
    private VehicleSkinItem _lastUnlockedItem;
    private VehicleSkinCollection _vehicleSkinCollection;

    public event Action<VehicleSkinItem> OnSkinSelected;

    public VehicleSkinItem SelectedItem { get { return _selectedItem; } }

    public List<VehicleSkinItem> VehicleSkinItems
    {
        get { return _vehicleSkinCollection.VehicleSkinItems; }
    }

    protected override void Initialise()
    {
        _storeAnalytics = SingletonMonoBehaviour<StoreAnalytics>.Instance;
        var selectedSkinId = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("selectedskin", String.Empty);

        _vehicleSkinCollection = ResourceSingleton<VehicleSkinCollection>.Instance;

        foreach (var vehicleSkinItem in _vehicleSkinCollection.VehicleSkinItems)
        {
            vehicleSkinItem.Initialize();
            // With no saved id, every unlocked skin overwrites the selection, so the last unlocked
            // one in list order wins. _lastUnlockedItem is left for the check after the loop.
            if (string.IsNullOrEmpty(selectedSkinId) && !vehicleSkinItem.Locked)
            {
                _selectedItem = vehicleSkinItem;
            }
            else
            {
                // With a saved id, the first unlocked skin is kept as the fallback while the loop
                // scans for the id.
                if (_lastUnlockedItem == null && !vehicleSkinItem.Locked)
                {
                    _lastUnlockedItem = vehicleSkinItem;
                }

                if (!selectedSkinId.Equals(vehicleSkinItem.UniqueId))
                {
                    continue;
                }

                _selectedItem = vehicleSkinItem;
            }
        }

        // A saved id that matches no skin falls back to the first unlocked one.
        if (_selectedItem == null)
        {
            _selectedItem = _lastUnlockedItem;
        }

        // Throws if no skin matched and none is unlocked, so the collection must hold an unlocked
        // skin or the saved id.
        if (!_selectedItem.Locked)
        {
            // Covers the no-saved-id path, where the loop never set the fallback.
            _lastUnlockedItem = _selectedItem;
        }

        // A previewed locked skin is replaced by the last unlocked one before a level loads.
        SingletonMonoBehaviour<LevelManager>.Instance.OnLevelWillLoad += HandleOnLevelWillLoad;

        base.Initialise();
    }

    public void ApplySelectedSkin()
    {
        if (_selectedItem == null)
        {
            return;
        }

        // Without the shared material there is nothing to texture.
        if (_vehicleSkinCollection.VehicleMaterial == null)
        {
            return;
        }

        _vehicleSkinCollection.VehicleMaterial.mainTexture = _selectedItem.Skin;
    }

    public void UnlockSelectedSkin()
    {
        if (_selectedItem == null)
        {
            return;
        }

        if (!_selectedItem.Locked)
        {
            return;
        }

        // The attempt is logged before spending, and the result is logged as false or true
        // afterwards.
        _storeAnalytics.LogNewPurchase(_selectedItem.UniqueId);

        if (!SingletonMonoBehaviour<CurrencyManager>.Instance.SpendCurrency(_selectedItem.Cost, true))
        {
            _storeAnalytics.LogPurchaseCurrencyCostResult(SelectedItem.UniqueId, _selectedItem.Cost, false);
            return;
        }

        _selectedItem.Unlock();
        _storeAnalytics.LogPurchaseCurrencyCostResult(SelectedItem.UniqueId, _selectedItem.Cost, true);
        _lastUnlockedItem = _selectedItem;
        // The unlocked skin now persists and becomes the revert target.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("selectedskin", _selectedItem.UniqueId);

        if (OnSkinSelected != null)
        {
            OnSkinSelected.Invoke(_selectedItem);
        }
    }

    /// <summary>
    /// If the user doesn't unlock a skin, we should go back to the last unlocked skin
    /// </summary>
    public void RevertToLastUnlockedSkin()
    {
        if (_lastUnlockedItem == _selectedItem)
        {
            return;
        }

        // Goes through the normal selection path, which saves the id and, when the material
        // exists, raises OnSkinSelected.
        SelectSkin(_lastUnlockedItem);
    }

    public void SelectSkin(int index)
    {
        // Indices past the end are ignored.
        if (index > VehicleSkinItems.Count - 1)
        {
            return;
        }

        SelectSkin(VehicleSkinItems[index]);
    }

    public void SelectSkin(VehicleSkinItem skin)
    {
        if (skin == null)
        {
            return;
        }

        _selectedItem = skin;

        // Locked skins become selected only for preview: they are neither saved nor made the
        // revert target.
        if (!_selectedItem.Locked)
        {
            _lastUnlockedItem = skin;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("selectedskin", skin.UniqueId);
        }

        // Without a material the method returns before raising OnSkinSelected, so listeners are
        // not notified of this change.
        if (_vehicleSkinCollection.VehicleMaterial == null)
        {
            return;
        }

        _vehicleSkinCollection.VehicleMaterial.mainTexture = _selectedItem.Skin;

        if (OnSkinSelected != null)
        {
            OnSkinSelected.Invoke(_selectedItem);
        }
    }

    private void HandleOnLevelWillLoad(LevelData data)
    {
        RevertToLastUnlockedSkin();
    }
}
