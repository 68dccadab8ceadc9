/*
 * Holds the player's life count as a scene singleton. The count is loaded from ObscuredPrefs under
 * one key and written back after every change. ConsumeLives and ConsumeLevelCost refuse when the
 * balance is too small and can raise the no-more-lives event, while AddLives credits lives.
 * Listeners get (previous, new) pairs through OnLivesValueChanged; UpdateExtraLivesDelay only
 * passes timer state on to its listeners.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;
using UnityEngine.Events;

public class LivesManager : SingletonMonoBehaviour<LivesManager>
{
    #region Events and delegates

    private event Action<int, int> _onLivesValueChanged;
    private event Action<bool, long> _onTimerValueChanged;

    public event Action<int, int> OnLivesValueChanged
    {
        add { _onLivesValueChanged += value; }
        remove { _onLivesValueChanged -= value; }
    }

    public event Action<bool, long> OnTimerValueChanged
    {
        add { _onTimerValueChanged += value; }
        remove { _onTimerValueChanged -= value; }
    }

    #endregion

    #region Exposed variables

    public int Lives { get { return _totalLives; } }
    /// <summary>
    /// Symbol comes from LivesSettings, so this needs Initialise to have run first.
    /// </summary>
    public string LivesText { get { return _livesSettings.Symbol + _totalLives; } }

    [SerializeField] private UnityEvent _noMoreLivesEvent;
    public UnityEvent NoMoreLivesEvent { get { return _noMoreLivesEvent; } }

    #endregion

    #region Private variables

    // Total lives helpers
    private static string LivesIdentifier = "lives-total";

    //Reference variables
    private int _totalLives;
    private LivesSettings _livesSettings;

    #endregion

    #region Public methods
    /// <summary>
    /// Reads the stored value directly, so it works without the singleton, but it defaults to 0
    /// rather than the configured starting amount.
    /// </summary>
    public static int GetCurrentLives()
    {
        return ObscuredPrefs.GetInt(LivesIdentifier, 0);
    }

    public void AddLives(int amount)
    {
        // Amounts above one are credited one life at a time so listeners see each step. Example:
        // adding 3 to 5 fires (5, 6), (6, 7) and (7, 8). An amount of one, zero or less is applied
        // as a single change.
        if (amount > 1)
        {
            var totalLives = _totalLives + amount;
            while (_totalLives < totalLives)
            {
                var previousLives = _totalLives++;
                if (_onLivesValueChanged != null)
                    _onLivesValueChanged(previousLives, _totalLives);
            }
        }
        else
        {
            var previousLives = _totalLives;
            _totalLives += amount;

            if (_onLivesValueChanged != null)
                _onLivesValueChanged(previousLives, _totalLives);
        }
        
        ObscuredPrefs.SetInt(LivesIdentifier, _totalLives);
        ObscuredPrefs.Save();
    }

    public bool ConsumeLevelCost(LevelData levelData, bool triggerEventIfNoMoreLives = true)
    {
        var levelCost = levelData.CostToPlay;

        // On refusal nothing is deducted or saved.
        if (_totalLives < levelCost)
        {
            if (triggerEventIfNoMoreLives)
                _noMoreLivesEvent.Invoke();
            return false;
        }

        var previousLives = _totalLives;
        _totalLives -= levelCost;

        if (_onLivesValueChanged != null)
            _onLivesValueChanged(previousLives, _totalLives);

        ObscuredPrefs.SetInt(LivesIdentifier, _totalLives);
        ObscuredPrefs.Save();

        return true;
    }

    public bool ConsumeLives(int amount, bool triggerEventIfNoMoreLives = true)
    {
        if (_totalLives < amount)
        {
            if (triggerEventIfNoMoreLives)
                _noMoreLivesEvent.Invoke();
            return false;
        }
        
        var previousLives = _totalLives;
        _totalLives -= amount;

        if (_onLivesValueChanged != null)
            _onLivesValueChanged(previousLives, _totalLives);

        ObscuredPrefs.SetInt(LivesIdentifier, _totalLives);
        ObscuredPrefs.Save();
        
        return true;
    }

    public void UpdateExtraLivesDelay(bool show, long delay)
    {
        if (_onTimerValueChanged != null)
            _onTimerValueChanged(show, delay);
    }
    
    #endregion
    
    #region Private methods

    /// <summary>
    /// The starting amount from LivesSettings is used only when no stored value exists. The closing
    /// event passes the loaded count as both the old and the new value.
    /// </summary>
    protected override void Initialise()
    {
        _livesSettings = ResourceSingleton<LivesSettings>.Instance;
        _totalLives = ObscuredPrefs.GetInt(LivesIdentifier, _livesSettings.InitialAmount);

        if (_onLivesValueChanged != null)
            _onLivesValueChanged(_totalLives, _totalLives);
    }

    #endregion
}
