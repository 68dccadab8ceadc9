/*
 * Lets a scene event drop the level waiting on lives.
 */
using UnityEngine;

public class ClearPendingLifeLevelHelper : MonoBehaviour
{
    public void ClearPendingLifeLevel()
    {
        LevelManager.Instance.ClearPendingLifeLevel();
    }
}
