/*
 * Singleton that runs level flow. Initialise builds a dictionary of all levels from WorldSettings
 * and picks the current collection and level, restoring the last played id from PlayerPrefs. Loads
 * of levels, replays and the main menu all go through one coroutine: it shows an interstitial,
 * adds a loading scene, then swaps in the target scene. A load is refused while another is running
 * and, with an Inspector event raised, for a locked level or collection. When LivesManager can't
 * pay a level's cost, the level is kept as pending and starts once lives increase. CompleteLevel
 * advances the current level, moving on to the next collection after a collection's last level.
 */
using System.Collections;
using System.Collections.Generic;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : SingletonMonoBehaviour<LevelManager>
{
    [SerializeField]
    private FailedAttemptToLoadLevelHandler _attemptingToPlayLockedLevelEvent;

    [SerializeField]
    private FailedAttemptToLoadLevelCollectionHandler _attemptingToPlayLockedCollectionEvent;

    /// <summary>
    /// Set while LoadLevelCoroutine loads scenes and checked by every load entry point.
    /// </summary>
    private bool _loadingLevel;

    private LevelAnalytics _levelAnalytics;
    private LivesManager _livesManager;
    private WorldSettings _worldSettings;
    /// <summary>
    /// The level last actually started; ReloadLevel replays it.
    /// </summary>
    private LevelData _lastPlayedLevel;
    /// <summary>
    /// A level refused for lack of lives. Starting any level clears it, and so does
    /// ClearPendingLifeLevel.
    /// </summary>
    private LevelData _pendingLifeLevel;
    /// <summary>
    /// All levels by UniqueId; when ids repeat, the first collection's entry wins.
    /// </summary>
    private Dictionary<string, LevelData> _levels;
    private System.Action _onLevelsInitialized;

    private System.Action<LevelData> _onLevelWillLoad;

    private System.Action<LevelCollection> _onLevelCollectionUnlocked;

    private System.Action<LevelCollection> _onLevelCollectionCompleted;

    public event System.Action OnLevelsInitialized
    {
        add { _onLevelsInitialized += value; }
        remove { _onLevelsInitialized -= value; }
    }

    public event System.Action<LevelData> OnLevelWillLoad
    {
        add { _onLevelWillLoad += value; }
        remove { _onLevelWillLoad -= value; }
    }

    public event System.Action<LevelCollection> OnLevelCollectionUnlocked
    {
        add { _onLevelCollectionUnlocked += value; }
        remove { _onLevelCollectionUnlocked -= value; }
    }

    public event System.Action<LevelCollection> OnLevelCollectionCompleted
    {
        add { _onLevelCollectionCompleted += value; }
        remove { _onLevelCollectionCompleted -= value; }
    }

    public bool Initialized { get; private set; }

    public bool HideNextLevelAd { get; set; }

    public LevelData CurrentLevelData { get; private set; }

    public LevelCollection CurrentLevelCollection { get; private set; }

    public List<LevelCollection> LevelCollections
    {
        get { return _worldSettings.LevelCollections; }
    }

    public Dictionary<string, LevelData> Levels
    {
        get { return _levels; }
    }

    public FailedAttemptToLoadLevelHandler AttemptingToPlayLockedLevelEvent
    {
        get { return _attemptingToPlayLockedLevelEvent; }
    }

    public FailedAttemptToLoadLevelCollectionHandler AttemptingToPlayLockedCollectionEvent
    {
        get { return _attemptingToPlayLockedCollectionEvent; }
    }

    public void LoadPendingLifeLevel()
    {
        if (_loadingLevel)
        {
            return;
        }

        if (_pendingLifeLevel == null)
        {
            return;
        }

        // The cost is paid here; on failure the level stays pending for the next increase in
        // lives.
        if (!_livesManager.ConsumeLevelCost(_pendingLifeLevel, true))
        {
            return;
        }

        CurrentLevelData = _pendingLifeLevel;
        CurrentLevelCollection = GetLevelCollection(_pendingLifeLevel);
        _lastPlayedLevel = _pendingLifeLevel;
        _pendingLifeLevel = null;

        if (_onLevelWillLoad != null)
        {
            _onLevelWillLoad(CurrentLevelData);
        }

        // Persists the id so that Initialise restores this level as current after a restart.
        PlayerPrefs.SetString("lastPlayedLevelId", CurrentLevelData.UniqueId);

        StartCoroutine(LoadLevelCoroutine(CurrentLevelData.BuildIndex));
    }

    public void ClearPendingLifeLevel()
    {
        _pendingLifeLevel = null;
    }

    public void LoadLevel(string levelId)
    {
        if (_loadingLevel)
        {
            return;
        }

        if (!_levels.ContainsKey(levelId))
        {
            return;
        }

        LoadLevel(_levels[levelId]);
    }

    public void LoadCurrentLevel()
    {
        // Goes through all the checks of LoadLevel(LevelData), including lock and cost.
        LoadLevel(CurrentLevelData);
    }

    public void ReloadLevel()
    {
        if (_loadingLevel)
        {
            return;
        }

        if (_lastPlayedLevel == null)
        {
            return;
        }

        // Replays the level without ConsumeLevelCost and without the lock checks that LoadLevel
        // makes.
        _levelAnalytics.LogLevelReplay(_lastPlayedLevel);
        CurrentLevelData = _lastPlayedLevel;
        CurrentLevelCollection = GetLevelCollection(_lastPlayedLevel);
        
        if (_onLevelWillLoad != null)
        {
            _onLevelWillLoad(CurrentLevelData);
        }

        PlayerPrefs.SetString("lastPlayedLevelId", CurrentLevelData.UniqueId);

        StartCoroutine(LoadLevelCoroutine(CurrentLevelData.BuildIndex));
    }

    public void CompleteLevel()
    {
        if (CurrentLevelCollection == null)
        {
            return;
        }

        // Read before completing, so the collection-completed event fires only on the change to
        // completed, not on replays of a finished collection.
        var wasCurrentLevelCollectionCompleted = CurrentLevelCollection.Completed;

        CurrentLevelCollection.CompleteLevel(CurrentLevelData);

        // Only a collection's last level moves on: GetNextLevelCollection gives the following
        // collection, or the same one when this is the last.
        if (CurrentLevelCollection.LastLevel == CurrentLevelData)
        {
            if (!wasCurrentLevelCollectionCompleted && CurrentLevelCollection.Completed
                && _onLevelCollectionCompleted != null)
            {
                _onLevelCollectionCompleted(CurrentLevelCollection);
            }

            CurrentLevelCollection = GetNextLevelCollection();
        }

        if (CurrentLevelData == null)
        {
            return;
        }

        // After a move to a new collection, CurrentLevelData isn't one of its levels, so
        // GetNextLevel returns that collection's first level. Otherwise it returns the level after
        // it, wrapping to the first.
        var nextLevel = CurrentLevelCollection.GetNextLevel(CurrentLevelData);
        // Opens the next level in any accessibility mode; UnlockLevel returns false if the level
        // is already open.
        CurrentLevelCollection.UnlockLevel(nextLevel);
        CurrentLevelData = nextLevel;
        PlayerPrefs.SetString("lastPlayedLevelId", nextLevel.UniqueId);
    }

    public void UnlockLevelCollection(LevelCollection levelCollection)
    {
        if (levelCollection == null)
        {
            return;
        }

        // An already open collection raises no event.
        if (!levelCollection.Locked)
        {
            return;
        }

        levelCollection.Unlock();

        if (_onLevelCollectionUnlocked != null)
        {
            _onLevelCollectionUnlocked(levelCollection);
        }
    }

    public LevelCollection GetNextLevelCollection()
    {
        if (CurrentLevelCollection == null)
        {
            return null;
        }

        // Returns the collection after the current one; for the last collection, or a current one
        // not in the list, it returns the current one.
        for (var i = 0; i < _worldSettings.LevelCollections.Count; i++)
        {
            if (_worldSettings.LevelCollections[i] != CurrentLevelCollection)
            {
                continue;
            }

            if (i == _worldSettings.LevelCollections.Count - 1)
            {
                break;
            }

            return _worldSettings.LevelCollections[i + 1];
        }
        return CurrentLevelCollection;
    }

    public void LoadMainMenu()
    {
        if (_loadingLevel)
        {
            return;
        }

        _levelAnalytics.LogReturnToMenu();
        // The menu goes through the same coroutine, so the ad and the loading scene also run for
        // it.
        StartCoroutine(LoadLevelCoroutine(_worldSettings.MainMenu));
    }

    protected override void Initialise()
    {
        _livesManager = LivesManager.Instance;
        _worldSettings = ResourceSingleton<WorldSettings>.Instance;
        _levelAnalytics = LevelAnalytics.Instance;
        // Subscribes before any load so that an increase in lives can start a pending level.
        _livesManager.OnLivesValueChanged += HandleOnLivesValueChanged;

        _levels = new Dictionary<string, LevelData>();
        var lastPlayedLevelId = PlayerPrefs.GetString("lastPlayedLevelId", string.Empty);
        foreach (var collection in _worldSettings.LevelCollections)
        {
            collection.Initialize();

            // The first open, unfinished collection becomes current, unless a saved level id found
            // later points elsewhere.
            if (CurrentLevelCollection == null 
                && !collection.Locked 
                && !collection.Completed)
            {
                CurrentLevelCollection = collection;
            }

            foreach (var level in collection.Levels)
            {
                if (!_levels.ContainsKey(level.UniqueId))
                {
                    _levels.Add(level.UniqueId, level);
                }

                // A match sets both the current level and its collection, overriding the choice
                // above; e.g. a saved id in the third collection wins over an open first
                // collection.
                if (!level.UniqueId.Equals(lastPlayedLevelId))
                {
                    continue;
                }
                CurrentLevelData = level;
                CurrentLevelCollection = collection;
            }
        }

        // Falls back to the first collection and to the first level of the chosen collection. This
        // needs at least one collection that has at least one level.
        if (CurrentLevelCollection == null)
        {
            CurrentLevelCollection = _worldSettings.LevelCollections[0];
        }

        if (CurrentLevelData == null)
        {
            CurrentLevelData = CurrentLevelCollection.Levels[0];
        }

        // The buttons read Initialized, and when it is false they wait for the event raised next.
        Initialized = true;

        if (_onLevelsInitialized != null)
        {
            _onLevelsInitialized();
        }
    }

    protected override void CleanUp()
    {
        if (_livesManager != null)
        {
            _livesManager.OnLivesValueChanged -= HandleOnLivesValueChanged;
        }
    }

    private LevelCollection GetLevelCollection(LevelData levelData)
    {
        // Relies on CurrentLevelCollection being set, which Initialise ensures. Otherwise it
        // returns the first collection holding the level, or null.
        if (CurrentLevelCollection.Levels.Contains(levelData))
        {
            return CurrentLevelCollection;
        }

        foreach (var collection in LevelCollections)
        {
            if (!collection.Levels.Contains(levelData))
            {
                continue;
            }
            
            return collection;
        }

        return null;
    }

    public void LoadLevel(LevelData levelData)
    {
        if (_loadingLevel)
        {
            return;
        }

        if (levelData == null)
        {
            return;
        }

        // Lock checks come before the cost, so no lives are spent on blocked levels.
        if (levelData.Locked)
        {
            _attemptingToPlayLockedLevelEvent.Invoke(levelData);
            return;
        }

        var levelCollection = GetLevelCollection(levelData);
        
        if (levelCollection == null)
        {
            return;
        }

        if (levelCollection.Locked)
        {
            _attemptingToPlayLockedCollectionEvent.Invoke(levelCollection);
            return;
        }

        if (!_livesManager.ConsumeLevelCost(levelData, true))
        {
            // Kept so that HandleOnLivesValueChanged can start it once lives increase.
            _pendingLifeLevel = levelData;
            return;
        }

        _pendingLifeLevel = null;
        _lastPlayedLevel = levelData;
        CurrentLevelData = levelData;
        CurrentLevelCollection = levelCollection;

        if (_onLevelWillLoad != null)
        {
            _onLevelWillLoad(CurrentLevelData);
        }

        PlayerPrefs.SetString("lastPlayedLevelId", levelData.UniqueId);

        StartCoroutine(LoadLevelCoroutine(levelData.BuildIndex));
    }

    private IEnumerator LoadLevelCoroutine(int levelIndex)
    {
        var wait = true;
        // When the ad shows there is no extra wait. When it is hidden, the flag is reset and a
        // one-second realtime pause runs before activation.
        if (!HideNextLevelAd)
        {
            wait = false;
            AdvertManager.Instance.ShowInterstitial(10f);
        }
        else
        {
            HideNextLevelAd = false;
        }
        
        _loadingLevel = true;
        // Adds the loading scene on top of the current one first, so it shows while the target
        // scene loads.
        yield return SceneManager.LoadSceneAsync(
            ResourceSingleton<WorldSettings>.Instance.LoadingScene,
            LoadSceneMode.Additive);

        var ao = SceneManager.LoadSceneAsync(levelIndex);
        // Holds activation back; Unity stops async progress at 0.9 until activation is allowed,
        // which the loop below waits for.
        ao.allowSceneActivation = false;

        while (ao.progress < 0.9f)
        {
            yield return null;
        }

        if (wait)
        {
            yield return new WaitForSecondsRealtime(1f);
        }

        // Resets the time scale so that any value set by the old scene doesn't carry into the new
        // one.
        Time.timeScale = 1f;
        ao.allowSceneActivation = true;
        // Cleared once activation is allowed, before the new scene has finished activating.
        _loadingLevel = false;
    }

    private void HandleOnLivesValueChanged(int previousLives, int currentLives)
    {
        // Only increases count; e.g. going from 0 to 1 life tries the pending level, and
        // LoadPendingLifeLevel returns at once if none is pending.
        if (currentLives > previousLives)
        {
            LoadPendingLifeLevel();
        }
    }
}
