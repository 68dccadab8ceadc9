/*
 * On Start, makes LevelManager skip the interstitial on the next level load only.
 */
using UnityEngine;

public class HideNextLevelAd : MonoBehaviour
{
    private void Start()
    {
        LevelManager.Instance.HideNextLevelAd = true;
    }
}
