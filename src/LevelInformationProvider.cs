/*
 * Scene component for one level entry. It pushes its _levelId into the LevelInformation components
 * on itself and its children and shows the level's index within its category. When LoadLevel is
 * called, it asks LevelManager to load the level.
 */
using UnityEngine;

public class LevelInformationProvider : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    private int _categoryIndex;
    [HideInInspector]
    [SerializeField]
    private int _levelIndexInCategory;
    [SerializeField]
    private string _levelId;
    [SerializeField]
    private TextField _levelNumberText;

    [SerializeField]
    private LevelInformation[] _levelInformations;

    public int CategoryIndex
    {
        get { return _categoryIndex; }
        set { _categoryIndex = value; }
    }

    public int LevelIndexInCategory
    {
        get { return _levelIndexInCategory; }
        set { _levelIndexInCategory = value; }
    }

    public string LevelId
    {
        get { return _levelId; }
        set { _levelId = value; }
    }

    private void OnValidate()
    {
        // The component lookup runs only while the array is null; an assigned array, even an empty
        // one, is kept.
        if (_levelInformations != null)
        {
            return;
        }

        _levelInformations = GetComponentsInChildren<LevelInformation>();
    }

    private void Start()
    {
        // Reuses OnValidate so the array is also filled at runtime, before the loop below reads
        // it.
        OnValidate();
        
        if (_levelNumberText != null)
        {
            // Shows the stored index within the category as it is, with no offset added.
            _levelNumberText.text = _levelIndexInCategory.ToString();
        }
        
        foreach (var levelInformation in _levelInformations)
        {
            levelInformation.LevelId = _levelId;
        }
    }

    public void LoadLevel()
    {
        if (string.IsNullOrEmpty(_levelId))
        {
            // An empty id does nothing; LevelManager.LoadLevel also ignores ids it doesn't know.
            return;
        }

        LevelManager.Instance.LoadLevel(_levelId);
    }
}
