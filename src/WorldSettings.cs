/*
 * Settings asset that names the main menu and loading scenes and lists the level collections; the
 * setter lets LevelCollections be replaced at runtime.
 */
using System.Collections.Generic;
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Data;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[ResourceSingleton("Assets/Resources/Settings")]
public class WorldSettings : ResourceSingleton<WorldSettings>
{
    // Inspector view variables
    [SerializeField] private SceneField _mainMenu;
    [SerializeField] private SceneField _loadingScene;
    /// <summary>
    /// Returned by reference, so callers that edit the list change this asset's data.
    /// </summary>
    [SerializeField] private List<LevelCollection> _levelCollections;

    // Public variables
    public SceneField MainMenu { get { return _mainMenu; } }
    public SceneField LoadingScene { get { return _loadingScene; } }
    public List<LevelCollection> LevelCollections
    {
        get { return _levelCollections; }
        set { _levelCollections = value; }
    }
}
