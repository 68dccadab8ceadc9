using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

/// <summary>
/// Asset holding the link addresses for the settings screens.
/// </summary>
[ResourceSingleton("Assets/Resources/Settings")]
public class OtherSettings : ResourceSingleton<OtherSettings>
{
    [Header("Privacy policy")]
    [SerializeField] private string _defaultPrivacyPolicyUrl;
    [SerializeField] private string _androidPrivacyPolicyUrl;
    [SerializeField] private string _iOSPrivacyPolicyUrl;

    [Header("About us")]
    [SerializeField] private string _defaultAboutUsUrl;
    [SerializeField] private string _androidAboutUsUrl;
    [SerializeField] private string _iOSAboutUsUrl;

    [Header("Rate us")]
    [SerializeField] private string _defaultRateUsUrl;
    [SerializeField] private string _androidRateUsUrl;
    [SerializeField] private string _iOSRateUsUrl;

    /// <summary>
    /// Each getter returns the Android link when it is set and otherwise the default one. The iOS
    /// fields are never read by these getters.
    /// </summary>
    public static string PrivacyPolicyUrl
    {
        get
        {
            if (!string.IsNullOrEmpty(Instance._androidPrivacyPolicyUrl))
                return Instance._androidPrivacyPolicyUrl;

            return Instance._defaultPrivacyPolicyUrl;
        }
    }

    public static string AboutUsUrl
    {
        get
        {
            if (!string.IsNullOrEmpty(Instance._androidAboutUsUrl))
                return Instance._androidAboutUsUrl;

            return Instance._defaultAboutUsUrl;
        }
    }

    public static string RateUsUrl
    {
        get
        {
            if (!string.IsNullOrEmpty(Instance._androidRateUsUrl))
                return Instance._androidRateUsUrl;
            
            return Instance._defaultRateUsUrl;
        }
    }
}
