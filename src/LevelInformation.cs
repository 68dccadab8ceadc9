using UnityEngine;

/// <summary>
/// Base for a level button's child that shows something about the level with the given id.
/// </summary>
public abstract class LevelInformation : MonoBehaviour
{
    protected string _levelId;

    /// <summary>
    /// The level's id; setting it hands the id to UpdateLevelId.
    /// </summary>
    public string LevelId
    {
        get { return _levelId; }
        set { UpdateLevelId(value); }
    }

    /// <summary>
    /// Stores the id and updates what is shown.
    /// </summary>
    protected abstract void UpdateLevelId(string levelId);
}
