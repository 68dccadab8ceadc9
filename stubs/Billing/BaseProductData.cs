// Stand-in for the billing service's product asset: plain; the store answers unpaid, so a
// purchase request is logged and nothing is consumed.
using System;
using UnityEngine;

/// <summary>
/// A product that can be bought in the store.
/// </summary>
public class BaseProductData : ScriptableObject
{
    [SerializeField]
    private string _name;

    [SerializeField]
    private string _description;

    /// <summary>
    /// Raised when a paid purchase of this product is consumed.
    /// </summary>
    public event Action<BaseProductData> OnProductConsumed;

    /// <summary>
    /// The shown name.
    /// </summary>
    public string Name
    {
        get { return _name; }
    }

    /// <summary>
    /// The shown description.
    /// </summary>
    public string Description
    {
        get { return _description; }
    }

    /// <summary>
    /// Asks the store to buy it; the store answers unpaid, so nothing is consumed.
    /// </summary>
    public void Purchase()
    {
        Debug.Log("Billing: purchase of " + _name + " requested; the store answers unpaid");
    }

    /// <summary>
    /// TESTS ONLY (never called by the game or the host): the store answers paid and the product
    /// is consumed.
    /// </summary>
    public void SimulatePaidPurchaseForTests()
    {
        if (OnProductConsumed != null)
        {
            OnProductConsumed(this);
        }
    }
}
