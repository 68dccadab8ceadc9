/*
 * Persists a death count per level; Increment raises it and returns the new value.
 */
using UnityEngine;

public class LevelDeathCount : ObscuredPersistentData<int>
{
    public LevelDeathCount(string levelId) : base(levelId)
    {
    }

    public int Increment()
    {
        return ++Data;
    }
}
