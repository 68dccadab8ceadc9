/*
 * Settings asset holding the privacy policy, about-us and rate-us links, each with a default and
 * optional Android and iOS overrides. The static getters read through Instance, so the asset must
 * be loadable wherever they are called. On any other platform, including the editor, the default
 * link is returned.
 */
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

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
    /// Each getter returns the link of the platform it runs on, Android or iOS, when it is set and
    /// otherwise the default one.
    /// </summary>
    public static string PrivacyPolicyUrl
    {
        get
        {
            // A null or empty override counts as unset and falls through. Example: on Android with
            // the Android link empty, the iOS test fails on the platform check and the default is
            // returned.
            if (Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(Instance._androidPrivacyPolicyUrl))
                return Instance._androidPrivacyPolicyUrl;

            if (Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(Instance._iOSPrivacyPolicyUrl))
                return Instance._iOSPrivacyPolicyUrl;

            return Instance._defaultPrivacyPolicyUrl;
        }
    }

    public static string AboutUsUrl
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(Instance._androidAboutUsUrl))
                return Instance._androidAboutUsUrl;

            if (Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(Instance._iOSAboutUsUrl))
                return Instance._iOSAboutUsUrl;

            return Instance._defaultAboutUsUrl;
        }
    }

    public static string RateUsUrl
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(Instance._androidRateUsUrl))
                return Instance._androidRateUsUrl;

            if (Application.platform == RuntimePlatform.IPhonePlayer && !string.IsNullOrEmpty(Instance._iOSRateUsUrl))
                return Instance._iOSRateUsUrl;
            
            return Instance._defaultRateUsUrl;
        }
    }
}
