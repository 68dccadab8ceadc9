using UnityEngine.Analytics;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Sends the shop's purchase events to the analytics service.
/// </summary>
public class StoreAnalytics : SingletonMonoBehaviour<StoreAnalytics>
{
    /// <summary>
    /// A purchase of the item was attempted.
    /// </summary>
    public void LogNewPurchase(string itemId)
    {
        Analytics.CustomEvent("purchase_" + itemId);
    }

    /// <summary>
    /// A currency purchase of the item at that cost succeeded or failed.
    /// </summary>
    public void LogPurchaseCurrencyCostResult(string itemId, int cost, bool succeeded)
    {
        Analytics.CustomEvent((succeeded ? "purchased_" : "purchase_failed_") + itemId + "_cost_" + cost);
    }
}
