/*
 * Persisted Locked, Open or Completed status of one level or collection, stored through
 * ObscuredPersistentData under the given id.
 */
using UnityEngine;

public class LevelCompletionData : ObscuredPersistentData<LevelCompletionData.Status>
{
    public enum Status
    {
        Locked,
        Open,
        Completed
    }

    public LevelCompletionData(string levelId)
        : base(levelId)
    {
    }

    public LevelCompletionData(string levelId, Status defaultStatus)
        : base(levelId)
    {
        // The default is applied only while the base's _initialized flag is false.
        if (!_initialized)
        {
            Data = defaultStatus;
        }
    }

    public bool Locked
    {
        get { return Data == Status.Locked; }
    }

    public bool Completed
    {
        get { return Data == Status.Completed; }
    }

    public void Update(Status newStatus)
    {
        Data = newStatus;
        // Update calls Save after each change, and the constructor default does not call it.
        Save();
    }
}
