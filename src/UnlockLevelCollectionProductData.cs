using UnityEngine;

/// <summary>
/// A store product that unlocks a level collection once its purchase is consumed.
/// </summary>
public class UnlockLevelCollectionProductData : BaseProductData
{
    [SerializeField] private string _levelCollectionId;

    public string LevelCollectionId { get { return _levelCollectionId; } }

    /// <summary>
    /// Listens from creation, so the unlock runs before any listener that loads a level of the
    /// collection.
    /// </summary>
    public UnlockLevelCollectionProductData()
    {
        OnProductConsumed += UnlockLevelCollection;
    }

    private void UnlockLevelCollection(BaseProductData product)
    {
        var levelManager = LevelManager.Instance;
        levelManager.UnlockLevelCollection(levelManager.LevelCollections.Find(collection => collection.UniqueId == _levelCollectionId));
    }
}
