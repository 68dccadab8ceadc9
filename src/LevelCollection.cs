/*
 * An ordered, serialized list of levels with its own persisted lock status, where
 * _levelAccessibility decides which levels start open. Initialize must run before anything else:
 * it creates the collection's LevelCompletionData under _uniqueId, then gives each level a default
 * from GetChildDefaultStatus. That default reads the collection's lock and, in the sequential
 * mode, whether the previous level is completed. CompleteLevel and UnlockLevel change a level's
 * persisted status and track _lastUnlockedLevel, and GetNextLevel wraps around to the first level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelCollection
{
    [SerializeField]
    private bool _startUnlocked;
    [SerializeField]
    private string _uniqueId;
    [SerializeField]
    private LevelCollectionAccessibility _levelAccessibility;
    [SerializeField]
    private List<LevelData> _levels;
    /// <summary>
    /// Starts as the last open level that Initialize finds, then becomes whatever CompleteLevel or
    /// UnlockLevel last opened; it stays null if no level is open.
    /// </summary>
    private LevelData _lastUnlockedLevel;
    private LevelCompletionData _completionStatus;

    public bool Locked
    {
        get { return _completionStatus.Locked; }
    }

    public bool Completed
    {
        get
        {
            // Every level must be completed; an empty list counts as completed.
            foreach (var level in _levels)
            {
                if (!level.Completed)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public string UniqueId
    {
        get { return _uniqueId; }
    }

    public LevelData LastUnlockedLevel
    {
        get { return _lastUnlockedLevel; }
    }

    public LevelData LastLevel
    {
        get { return _levels == null || _levels.Count == 0 ? null : _levels[_levels.Count - 1]; }
    }

    public List<LevelData> Levels
    {
        get { return _levels; }
    }

    public void Initialize()
    {
        var defaultStatus = _startUnlocked ? LevelCompletionData.Status.Open : LevelCompletionData.Status.Locked;
        _completionStatus = new LevelCompletionData(_uniqueId, defaultStatus);

        // Order matters: GetChildDefaultStatus reads the previous level's Completed, which needs
        // that level to have been initialized in an earlier pass.
        for (var i = 0; i < _levels.Count; i++)
        {
            var level = _levels[i];
            if (string.IsNullOrEmpty(level.UniqueId))
            {
                Debug.Log("Invalid level in level collection" + UniqueId);
                continue;
            }

            // The status passed here is only a default, which LevelCompletionData applies while
            // its _initialized flag is false.
            level.Initialize(GetChildDefaultStatus(i));

            if (!level.Locked)
            {
                _lastUnlockedLevel = level;
            }
        }
    }

    public void Unlock()
    {
        if (_completionStatus.Locked)
        {
            // Opens the collection first, so GetChildDefaultStatus below stops returning the
            // collection's Locked status for every level.
            _completionStatus.Update(LevelCompletionData.Status.Open);
        }

        for (var i = 0; i < _levels.Count; i++)
        {
            var level = _levels[i];
            if (string.IsNullOrEmpty(level.UniqueId))
            {
                Debug.Log("Invalid level in level collection" + UniqueId);
                continue;
            }

            // Unlocks only the levels that the accessibility mode would start open; in sequential
            // mode that is the first level and any level after a completed one.
            if (GetChildDefaultStatus(i) == LevelCompletionData.Status.Open && level.Locked)
            {
                UnlockLevel(level);
            }
        }
    }

    public bool CompleteLevel(LevelData levelData)
    {
        // Returns false for a level outside this collection or one already completed, so a repeat
        // completion opens nothing.
        if (!_levels.Contains(levelData) || levelData.Completed)
        {
            return false;
        }

        levelData.CompleteLevel();

        // Only the sequential mode opens the following level, and completing the last level opens
        // nothing.
        if (_levelAccessibility != LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion)
        {
            return true;
        }

        for (var i = 0; i < _levels.Count; i++)
        {
            if (_levels[i] != levelData)
            {
                continue;
            }

            if (i == _levels.Count - 1)
            {
                break;
            }

            _lastUnlockedLevel = _levels[i + 1];
            _lastUnlockedLevel.Unlock();
            break;
        }

        return true;
    }

    public bool UnlockLevel(LevelData levelData)
    {
        if (!_levels.Contains(levelData) || !levelData.Locked)
        {
            return false;
        }

        levelData.Unlock();
        _lastUnlockedLevel = levelData;

        return true;
    }

    public LevelData GetNextLevel(LevelData level)
    {
        if (level == null || _levels.Count == 0)
        {
            return null;
        }

        // A level from another collection, or the last level, wraps to the first level; with three
        // levels, the third gives the first.
        if (!_levels.Contains(level) || level == LastLevel)
        {
            return _levels[0];
        }

        for (var i = 0; i < _levels.Count; i++)
        {
            if (_levels[i] != level)
            {
                continue;
            }

            if (i < _levels.Count - 1)
            {
                return _levels[i + 1];
            }
        }

        return _levels[0];
    }

    private LevelCompletionData.Status GetChildDefaultStatus(int levelIndex)
    {
        // While the collection is locked, every level inherits its Locked status.
        if (_completionStatus.Locked)
        {
            return _completionStatus.Data;
        }

        if (_levelAccessibility == LevelCollectionAccessibility.AllLevelsInCollectionAreUnlocked)
        {
            return LevelCompletionData.Status.Open;
        }

        // Every mode except AllLevelsLocked opens the first level.
        if (_levelAccessibility != LevelCollectionAccessibility.AllLevelsLocked
            && levelIndex == 0)
        {
            return LevelCompletionData.Status.Open;
        }

        if (levelIndex > 0
            && _levelAccessibility == LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion)
        {
            var lastLevelData = _levels[levelIndex - 1];
            return lastLevelData.Completed ? LevelCompletionData.Status.Open : LevelCompletionData.Status.Locked;
        }

        return LevelCompletionData.Status.Locked;
    }
}
