/// <summary>
/// How the levels of an open collection are unlocked.
/// </summary>
public enum LevelCollectionAccessibility
{
    AllLevelsInCollectionAreUnlocked,
    AllLevelsLocked,
    LevelUnlockedOnPreviousLevelCompletion
}
