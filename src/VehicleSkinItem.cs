using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// A bike skin on sale; its lock state is saved in ObscuredPrefs once it is bought.
/// </summary>
[Serializable]
public class VehicleSkinItem
{
    [SerializeField] private string _uniqueId;
    [SerializeField] private int _cost;
    [SerializeField] private Texture _skin;

    /// <summary>
    /// The lock state until a saved one exists.
    /// </summary>
    [SerializeField] private bool _locked;

    public string UniqueId { get { return _uniqueId; } }

    public int Cost { get { return _cost; } }

    public Texture Skin { get { return _skin; } }

    public bool Locked { get { return _locked; } }

    /// <summary>
    /// Reads the saved lock state; without one the data's state is kept.
    /// </summary>
    public void Initialize()
    {
        _locked = ObscuredPrefs.GetInt(Key, _locked ? 1 : 0) == 1;
    }

    /// <summary>
    /// Unlocks the skin and saves it straight away.
    /// </summary>
    public void Unlock()
    {
        _locked = false;
        ObscuredPrefs.SetInt(Key, 0);
        ObscuredPrefs.Save();
    }

    private string Key
    {
        get { return "vehicleskin-locked-" + _uniqueId; }
    }
}
