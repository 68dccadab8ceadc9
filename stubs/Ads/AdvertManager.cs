// Stand-in for the ad service's AdvertManager: plain; writes each ad request to the log and shows
// no ad.
using System.Globalization;
using UnityEngine;

/// <summary>
/// The ad service.
/// </summary>
public sealed class AdvertManager
{
    private static readonly AdvertManager TheInstance = new AdvertManager();

    /// <summary>
    /// The one service.
    /// </summary>
    public static AdvertManager Instance
    {
        get { return TheInstance; }
    }

    /// <summary>
    /// Asks for a full-screen ad.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial requested; no ad shown");
    }

    /// <summary>
    /// Asks for a full-screen ad; the flag is passed on to the ad network.
    /// </summary>
    public void ShowInterstitial(bool flag)
    {
        Debug.Log("Ads: interstitial requested (" + flag + "); no ad shown");
    }

    /// <summary>
    /// Asks for a full-screen ad, waiting up to the given seconds for one to load.
    /// </summary>
    public void ShowInterstitial(float timeout)
    {
        Debug.Log("Ads: interstitial requested (timeout " + timeout.ToString(CultureInfo.InvariantCulture) + " s); no ad shown");
    }
}
