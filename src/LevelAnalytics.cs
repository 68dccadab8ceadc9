/*
 * Sends custom analytics events, named with a level's unique id, when a level starts, is completed
 * or replayed, when the player returns to the menu, and on cleanup. Each logging call stores the
 * given level so LogReturnToMenu and CleanUp can name the last one; before any level has been
 * logged, both send nothing. Deaths are counted but send no event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using VelraVel.Common.Runtime.Utils;

public class LevelAnalytics : SingletonMonoBehaviour<LevelAnalytics>
{
    private int _deathCount;
    private LevelData _levelData;

    protected override void CleanUp()
    {
        if (_levelData == null)
        {
            return;
        }

        Analytics.CustomEvent("exit_level_" + _levelData.UniqueId);

        base.CleanUp();
    }

    public void LogLevelStarted(LevelData levelData)
    {
        _levelData = levelData;
        Analytics.CustomEvent("play_level_" + _levelData.UniqueId);
    }

    public void LogDeathForLevelData(LevelData levelData, Vector3 position)
    {
        _levelData = levelData;
        // Only the in-memory counter changes.
        ++_deathCount;
    }

    public void LogLevelCompleted(LevelData levelData, float currentTime, float bestTime)
    {
        _levelData = levelData;
        Analytics.CustomEvent("completed_level_" + _levelData.UniqueId);
    }

    public void LogLevelReplay(LevelData levelData)
    {
        _levelData = levelData;
        Analytics.CustomEvent("replay_level_" + _levelData.UniqueId);
    }

    public void LogReturnToMenu()
    {
        if (_levelData == null)
        {
            return;
        }

        Analytics.CustomEvent("goto_menu_level_" + _levelData.UniqueId);
    }
}
