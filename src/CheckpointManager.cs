/*
 * Tracks a run through ordered groups of checkpoint trigger zones and compares its times with the
 * level's stored best. InitializeCheckpoints must run first: it stores the timer, creates the
 * level's CheckpointTimes and subscribes OnCheckpointEntered to every non-null zone. On entry the
 * handler finds the zone's group, disables that whole group and records the timer's elapsed
 * seconds. It then raises either the last-checkpoint event, saving when the run is the first or
 * not slower, or the regular event with that zone's stored time. ResetCheckpoints restores the
 * colliders and clears the count for a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class CheckpointManager : MonoBehaviour
{
    [SerializeField] private OnCheckpointReachedEventHandler _onCheckpointReached = new OnCheckpointReachedEventHandler();
    [SerializeField] private OnCheckpointReachedEventHandler _onLastCheckpointReached = new OnCheckpointReachedEventHandler();

    /// <summary>
    /// The outer array order sets the checkpoint order, and the last outer entry is treated as the
    /// finish. Zones within one group act as alternatives, since entering any of them disables the
    /// whole group.
    /// </summary>
    [SerializeField] private CheckpointTriggers[] _checkpoints;
    /// <summary>
    /// Incremented on every entry callback, including ones that then return early because no timer
    /// is set or the zone is not found.
    /// </summary>
    private int _numberOfCheckpointActivated;
    private Timer _timer;
    private CheckpointTimes _checkpointTimes;
    
    public int NumberOfCheckpointActivated { get { return _numberOfCheckpointActivated; } }
    public OnCheckpointReachedEventHandler OnCheckpointReached { get { return _onCheckpointReached; } }
    public OnCheckpointReachedEventHandler OnLastCheckpointReached { get { return _onLastCheckpointReached; } }

    public void InitializeCheckpoints(Timer timer, LevelData currentLevelData)
    {
        _timer = timer;
        // Times are keyed by the level's unique id, so each level keeps its own stored best.
        _checkpointTimes = new CheckpointTimes(currentLevelData.UniqueId);

        for (int i = 0; i < _checkpoints.Length; i++)
        {
            if (_checkpoints[i] == null) continue;
            
            for (int j = 0; j < _checkpoints[i].Length; j++)
            {
                var checkpoint = _checkpoints[i][j];

                if (checkpoint == null) continue;
                
                checkpoint.OnTriggerEntered.AddListener(OnCheckpointEntered);
            }
        }
    }

    /// <summary>
    /// Leaves the listeners and recorded times untouched; only the counter and the zone colliders
    /// are restored.
    /// </summary>
    public void ResetCheckpoints()
    {
        _numberOfCheckpointActivated = 0;
        for (int i = 0; i < _checkpoints.Length; i++)
        {
            if (_checkpoints[i] == null) continue;
            
            for (int j = 0; j < _checkpoints[i].Length; j++)
            {
                var checkpoint = _checkpoints[i][j];

                if (checkpoint == null) continue;
                
                checkpoint.ResetCollider();
            } 
        }
    }
    
    private void OnCheckpointEntered(Component sender, Collider otherCollider)
    {
        _numberOfCheckpointActivated++;
        
        if (_timer == null) return;
      
        if (_checkpoints == null || _checkpoints.Length == 0)
        {
            Debug.Log("The checkpoint list is null or empty.");
            return;
        }
        
        // Every group is scanned without stopping, so if a zone sits in more than one slot the
        // last match wins. index is the group's position and indexWithinGroup is the zone's
        // position inside it.
        var index = -1;
        var indexWithinGroup = -1;
        CheckpointTriggers group = null;
        for (int i = 0; i < _checkpoints.Length; i++)
        {
            var checkpointGroup = _checkpoints[i];
         
            for (int j = 0; j < checkpointGroup.Length; j++)
            {
                var checkpointTrigger = checkpointGroup[j];
         
                if (checkpointTrigger == null || !checkpointTrigger.Equals(sender)) continue;
                
                group = checkpointGroup;
                index = i;
                indexWithinGroup = j;
            }
        }
        
        if (group == null)
        {
            Debug.Log("The triggered checkpoint cannot be found.");
            return;
        }

        // Disabling the whole group stops the same checkpoint from firing again through a sibling
        // zone until ResetCheckpoints.
        for (int i = 0; i < group.Length; i++)
        {
            if (group[i] != null) group[i].DisableCollider();
        }
        
        var currentTimeInSeconds = (float)_timer.ElapsedTime.TotalSeconds;
        
        _checkpointTimes.UpdateCurrentCheckpointTime(index, indexWithinGroup, currentTimeInSeconds);

        // Reaching the last group ends the run. firstTime and the best time are both read before
        // Save, so listeners get the old best. Example: a stored best of 42.0 and a finish at 40.5
        // save the run and report best 42.0, current 40.5, firstTime false.
        if (index == _checkpoints.Length - 1)
        {
            var firstTime = !_checkpointTimes.Initialized;
            
            var bestTimeOfLastCheckpoint = _checkpointTimes.GetBestTimeInSeconds();
            if (firstTime || currentTimeInSeconds <= bestTimeOfLastCheckpoint)
                _checkpointTimes.Save();
            
            _onLastCheckpointReached.Invoke(
                this,
                new CheckpointReachedEventArgs(sender, bestTimeOfLastCheckpoint, currentTimeInSeconds, firstTime));
        }
        else
        {
            // Intermediate checkpoints save nothing. A stored time of -1 means this zone has no
            // record yet, and that is passed on as the first-time flag.
            var bestTimeFromCheckpoint = _checkpointTimes.GetBestTimeForCheckpointInSeconds(index, indexWithinGroup);
            _onCheckpointReached.Invoke(
                this,
                new CheckpointReachedEventArgs(sender, bestTimeFromCheckpoint, currentTimeInSeconds, bestTimeFromCheckpoint < 0));
        } 
    }

    /// <summary>
    /// Unity does not serialize nested arrays, so each group is wrapped in this serializable class.
    /// It exposes only the length, indexing and a non-generic enumerator over the zones.
    /// </summary>
    [Serializable]
    private class CheckpointTriggers
    {
        [SerializeField] private TriggerZone[] _triggerZones;

        public int Length { get { return _triggerZones.Length; } }
        public TriggerZone this[int index] { get { return _triggerZones[index]; } }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _triggerZones.GetEnumerator();
        }
    }
}

/// <summary>
/// Payload for both checkpoint events. Checkpoint is the zone that fired, and BestTime is -1 when
/// no stored record exists.
/// </summary>
[Serializable]
public class CheckpointReachedEventArgs
{
    public CheckpointReachedEventArgs(Component checkpoint, float bestTime, float currentTime, bool isFirstTime)
    {
        Checkpoint = checkpoint;
        BestTime = bestTime;
        CurrentTime = currentTime;
        IsFirstTime = isFirstTime;
    }
    
    public bool IsFirstTime { get; private set; }
    public float BestTime { get; private set; }
    public float CurrentTime { get; private set; }
    public Component Checkpoint { get; private set; }
}

/// <summary>
/// Keeps times keyed by group index and then zone index in two places: _currentTimes for the run in
/// progress, and the inherited Data, which holds the best time per zone and is persisted through
/// the base Save.
/// </summary>
public class CheckpointTimes : ObscuredPersistentData<Dictionary<int, Dictionary<int, float>>>
{
    public bool Initialized
    {
        get { return _initialized; }
    }

    private Dictionary<int, Dictionary<int, float>> _currentTimes;

    public CheckpointTimes(string levelId) : base(levelId)
    {
    }

    public override void Save()
    {
        // Nothing to save.
        if (_currentTimes == null) return;

        // First save
        if (!_initialized)
        {
            _initialized = true;
            // Copied, so later runs on this instance update only their own times.
            Data = _currentTimes.ToDictionary(pair => pair.Key, pair => new Dictionary<int, float>(pair.Value));
            base.Save();
            return;
        }

        // Compare each dictionary and keep the smallest value.
        foreach (int key in _currentTimes.Keys)
        {
            // Groups already stored go through MergeDictionaries. New groups are added as copies,
            // so Data never shares a dictionary with _currentTimes.
            if (Data.ContainsKey(key))
            {
                Data[key] = MergeDictionaries(Data[key], _currentTimes[key]);
            }
            else 
            {
                Data.Add(key, new Dictionary<int, float>(_currentTimes[key]));
            }
        }
        
        base.Save();
    }

    /// <summary>
    /// Builds a new dictionary and leaves both inputs unchanged. A key found in only one input is
    /// copied as is; for a shared key the comparer decides, falling back to the type's default
    /// comparer. Example: {0: 12.5, 1: 30} merged with {1: 28, 2: 45} gives {0: 12.5, 1: 28, 2:
    /// 45}.
    /// </summary>
    private static Dictionary<TKey, TValue> MergeDictionaries<TKey, TValue>(
        Dictionary<TKey, TValue> dictionary1, 
        Dictionary<TKey, TValue> dictionary2,
        IComparer<TValue> comparer = null)
    {
        // Create a new dictionary that contains enough to contain both dictionaries
        var merged = new Dictionary<TKey, TValue>(dictionary1.Count + dictionary2.Count);
        
        // List with all the keys
        var allKeysList = new List<TKey>(dictionary1.Keys);
        allKeysList.AddRange(dictionary2.Keys);
        
        // Variables used to separate keys that only existed in one of the dictionaries or in both
        var onlyInOne = new List<TKey>();
        var inBoth = new List<TKey>();
        
        // Find the keys that where on both dictionaries or the ones that only existed in one.
        foreach (var key in allKeysList)
        {
            var count = 0;
            if (dictionary1.ContainsKey(key)) count++;
            if (dictionary2.ContainsKey(key)) count++;

            // A shared key appears twice in allKeysList, and the inBoth check stops it from being
            // added twice.
            if (count == 1) onlyInOne.Add(key);
            else if (count > 1 && !inBoth.Contains(key)) inBoth.Add(key);
        }
        
        // Add all the new keys to the new dictionaries as is.
        foreach (var key in onlyInOne)
        {
            if (dictionary1.ContainsKey(key)) merged.Add(key, dictionary1[key]);
            else merged.Add(key, dictionary2[key]);
        }
        
        foreach (var key in inBoth)
        {
            var value1 = dictionary1[key];
            var value2 = dictionary2[key];

            if (comparer == null)
                comparer = Comparer<TValue>.Default;

            // The value from dictionary1 is kept only when it is smaller.
            if (comparer.Compare(value1, value2) == -1)
            {
                merged.Add(key, value1);
            }
            else
            {
                merged.Add(key, value2);
            }
        }
        
        return merged;
    }

    /// <summary>
    /// Records the latest time for a zone and replaces any earlier value held by this instance; the
    /// first call creates the outer dictionary.
    /// </summary>
    public void UpdateCurrentCheckpointTime(int groupIndex, int checkpointIndex, float timeInSeconds)
    {
        if (_currentTimes == null)
        {
            _currentTimes = new Dictionary<int, Dictionary<int, float>>
            {
                {groupIndex, new Dictionary<int, float> {{checkpointIndex, timeInSeconds}}}
            };
            
            return;
        }
        
        // Update level
        if (_currentTimes.ContainsKey(groupIndex))
        {
            var checkpointGroup = _currentTimes[groupIndex];
            if (checkpointGroup.ContainsKey(checkpointIndex))
            {
                checkpointGroup[checkpointIndex] = timeInSeconds;
            }
            else
            {
                checkpointGroup.Add(checkpointIndex, timeInSeconds);
            }
            _currentTimes[groupIndex] = checkpointGroup;
        }
        else
        {
            _currentTimes.Add(groupIndex, new Dictionary<int, float> {{checkpointIndex, timeInSeconds}});
        }
    }

    /// <summary>
    /// Returns the smallest stored time in the group with the highest index, or -1 when nothing is
    /// stored. Example: Data {0: {0: 10}, 2: {0: 55, 1: 53.2}} picks group 2 and returns 53.2.
    /// </summary>
    public float GetBestTimeInSeconds()
    {
        if (Data == null || Data.Count == 0) return -1;

        // Get the largest key from the group
        var largest = 0;
        foreach (var groupIndex in Data.Keys)
        {
            if (groupIndex <= largest)
                continue;

            largest = groupIndex;
        }

        var checkpointGroup = Data[largest];
        
        // Check for no checkpoint in the group
        if (checkpointGroup == null || checkpointGroup.Count == 0) return -1;

        var bestTime = float.MaxValue;
        foreach (var currentTime in checkpointGroup.Values)
        {
            if (currentTime < bestTime)
                bestTime = currentTime;
        }

        return bestTime;
    }

    /// <summary>
    /// Returns -1 when the group or the zone has no stored time, which the caller treats as a first
    /// visit.
    /// </summary>
    public float GetBestTimeForCheckpointInSeconds(int groupIndex, int checkpointIndex)
    {
        if (Data == null || !Data.ContainsKey(groupIndex)) return -1;

        var checkpointGroup = Data[groupIndex];
        
        if (checkpointGroup == null || !checkpointGroup.ContainsKey(checkpointIndex)) return -1;

        return checkpointGroup[checkpointIndex];
    }

    /// <summary>
    /// Writes one log line per group, reusing a single builder that is emptied after each line.
    /// </summary>
    public void LogCheckpoints()
    {
        if (Data == null)
            return;
        
        Debug.LogFormat("Checkpoint log for id: {0}", _key);
        
        var sb = new StringBuilder();
        foreach (var pair in Data)
        {
            sb.AppendFormat("Checkpoint group {0}: ", pair.Key);

            foreach (var subPair in pair.Value)
            {
                sb.AppendFormat("{{ {0}, {1} }}", subPair.Key, subPair.Value);
            }

            Debug.Log(sb.ToString());
            sb.Length = 0;
        }
    }
}

[Serializable]
public class OnCheckpointReachedEventHandler : UnityEvent<Component, CheckpointReachedEventArgs> { }
