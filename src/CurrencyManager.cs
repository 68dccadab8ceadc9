using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Keeps the player's currency in memory and mirrors every change to ObscuredPrefs under a single
/// key, so the value survives restarts.
/// </summary>
public class CurrencyManager : SingletonMonoBehaviour<CurrencyManager>
{
    private const string CurrencyIdentifier = "currency-total";

    [SerializeField] private UnityEvent _notEnoughCurrencyEvent;

    private int _currency;

    /// <summary>
    /// Spends all or nothing: when the currency falls short nothing is deducted and it returns false.
    /// </summary>
    public bool SpendCurrency(int amount, bool triggerEventIfNotEnough = true)
    {
        if (_currency < amount)
        {
            if (triggerEventIfNotEnough)
                _notEnoughCurrencyEvent.Invoke();
            return false;
        }

        _currency -= amount;
        Save();
        return true;
    }

    /// <summary>
    /// Adds earned currency, such as a level reward.
    /// </summary>
    public void AddCurrency(int amount)
    {
        _currency += amount;
        Save();
    }

    /// <summary>
    /// Without a stored value the player starts with none.
    /// </summary>
    protected override void Initialise()
    {
        _currency = ObscuredPrefs.GetInt(CurrencyIdentifier, 0);
    }

    private void Save()
    {
        ObscuredPrefs.SetInt(CurrencyIdentifier, _currency);
        ObscuredPrefs.Save();
    }
}
