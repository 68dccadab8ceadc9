/*
 * Persists per-level flip counts packed into one Vector2: x holds front flips and y holds back
 * flips, and both are read back by truncating to int.
 */
using UnityEngine;

public class LevelStuntCount : ObscuredPersistentData<Vector2>
{
    public LevelStuntCount(string levelId) : base(levelId)
    {
    }

    public int Frontflips
    {
        get { return (int)Data.x; }
    }
    
    public int Backflips
    {
        get { return (int)Data.y; }
    }
    
    public int TotalStunts
    {
        get { return Frontflips + Backflips; }
    }

    /// <summary>
    /// Each increment rebuilds the whole vector and leaves the other count unchanged.
    /// </summary>
    public int IncrementFrontflip()
    {
        Data = new Vector2(Frontflips + 1, Backflips);
        return Frontflips;
    }
    
    public int IncrementBackflip()
    {
        Data = new Vector2(Frontflips, Backflips + 1);
        return Backflips;
    }
}
