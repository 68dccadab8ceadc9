/*
 * Runs one level's flow on top of ScreenController: it starts the timer on the bike's first input,
 * switches to the crash screen when the bike crashes, and ends the level when the checkpoint
 * manager reports the last checkpoint. Start reads the current level from the LevelManager
 * singleton, logs it, looks up its reward and wires the bike and checkpoint events before
 * base.Start. Update sends the cancel button to HandleEscape, whose action depends on the current
 * screen, and the respawn button to a checkpoint or full restart. Pausing and finishing set the
 * time scale to 0, so every resume or restart path sets it back to 1.
 */
using UnityEngine;
using UnityEngine.Events;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;

/// This class is to manage the level specific Screens' logic
public class LevelController : ScreenController
{
    private const int MenuCancelAction = 8;
    private const int RespawnAction = 5;

    [SerializeField] private BikeController _bikeController;
    [SerializeField] private SpawnController _spawnController;
    [SerializeField] private CheckpointManager _checkpointManager;
    [SerializeField] private BaseScreen _statScreen;
    [SerializeField] private SkipLevelScreen _skipLevelScreen;
    [SerializeField] private Timer _timer;
    [SerializeField] private GameOverSequence _gameOverSequence;

    private LevelData _levelData;
    private LevelReward _levelReward;
    private LevelManager _levelManager;
    private LevelAnalytics _levelAnalytics;

    public bool FirstPlay { get; private set; }
    public float BestTime { get; private set; }
    public float CurrentTime { get; private set; }
    public LevelReward LevelReward { get { return _levelReward; } }
    public BikeController BikeController { get { return _bikeController; } }


    protected override void Start()
    {
        _levelManager = SingletonMonoBehaviour<LevelManager>.Instance;
        _levelAnalytics = SingletonMonoBehaviour<LevelAnalytics>.Instance;
        _levelData = _levelManager.CurrentLevelData;
        _levelAnalytics.LogLevelStarted(_levelData);
        
        // True when the level was not completed before this run.
        FirstPlay = !_levelData.Completed;

        var levelAchievements = ResourceSingleton<LevelRewardsSettings>.Instance.LevelAchievements;
        // _levelReward stays null for a level with no entry.
        if (levelAchievements.ContainsKey(_levelData.UniqueId))
        {
            _levelReward = levelAchievements[_levelData.UniqueId];
        }

        // Without a bike, no events are wired, the time scale is not reset and base.Start is not
        // called.
        if (_bikeController == null)
        {
            return;
        }

        _bikeController.OnFirstInput.AddListener(StartLevel);
        _bikeController.OnBikeCrashed.AddListener(OnBikeCrashed);

        if (_checkpointManager != null)
        {
            _checkpointManager.InitializeCheckpoints(_timer, _levelManager.CurrentLevelData);
            _checkpointManager.OnLastCheckpointReached.AddListener(OnLastCheckpointReached);
        }

        // Time.timeScale persists across scene loads, so a level entered from a paused or finished
        // one would otherwise start frozen.
        Time.timeScale = 1f;
        
        base.Start();
    }

    protected override void Update()
    {
        if (_playerInput.GetButtonDown(MenuCancelAction))
        {
            HandleEscape();
        }

        // Respawn input only counts on the in-game, pause and crashed screens.
        if (_currentScreenIndex != ScreenIndex.InGame && _currentScreenIndex != ScreenIndex.PauseMenu &&
            _currentScreenIndex != ScreenIndex.Crashed) return;

       if(_playerInput.GetButtonDown(RespawnAction))
        {
            // A press that also counts as a double press restarts the whole level; a single press
            // goes back to the last checkpoint.
            if (_playerInput.GetButtonDoublePressDown(RespawnAction))
            {
                RestartLevel();
            }
            else
            {
                RestartLastCheckpoint();
            }
        }
    }

    /// <summary>
    /// Fills each unassigned reference with the first matching object in the scene and keeps
    /// assigned ones.
    /// </summary>
    private void InitializeSerializedFields()
    {
        if (_bikeController == null)
        {
            _bikeController = FindObjectOfType<BikeController>();
        }

        if (_spawnController == null)
        {
            _spawnController = FindObjectOfType<SpawnController>();
        }

        if (_checkpointManager == null)
        {
            _checkpointManager = FindObjectOfType<CheckpointManager>();
        }

        if (_timer == null)
        {
            _timer = FindObjectOfType<Timer>();
        }

        if (_gameOverSequence == null)
        {
            _gameOverSequence = FindObjectOfType<GameOverSequence>();
        }
    }

    private void StartLevel()
    {
        if (_timer != null)
        {
            _timer.StartTimer();
        }

        if (_statScreen != null)
        {
            _statScreen.Show();
        }
    }

    private void OnBikeCrashed()
    {
        // A crash after the finish is ignored so the game over screen stays up.
        if (_currentScreenIndex == ScreenIndex.GameOver)
        {
            return;
        }

        if (_timer != null)
        {
            _timer.Pause();
        }

        _levelAnalytics.LogDeathForLevelData(_levelData, _bikeController.Body.position);
        ShowScreen(ScreenIndex.Crashed);
    }

    private void OnLastCheckpointReached(Component sender, CheckpointReachedEventArgs args)
    {
        if (_timer != null)
        {
            _timer.Pause();
        }

        // Marks the level complete before the times are read and shown.
        _levelManager.CompleteLevel();

        CurrentTime = args.CurrentTime;
        // The shown best is the lower of the stored best and this run's time; with no stored best
        // (a first finish) it is this run's time.
        BestTime = args.IsFirstTime ? CurrentTime : Mathf.Min(args.BestTime, CurrentTime);
        ShowScreen(ScreenIndex.GameOver);

        if (_statScreen != null)
        {
            _statScreen.Hide();
        }

        if (_gameOverSequence != null)
        {
            // With a sequence, it drives what follows; without one the game is simply frozen at
            // time scale 0.
            _gameOverSequence.TriggerSequence(this);
        }
        else
        {
            Time.timeScale = 0.0f;  
        }

        _levelAnalytics.LogLevelCompleted(_levelData, CurrentTime, BestTime);
    }

    private void HandleEscape()
    {
        switch (_currentScreenIndex)
        {
            case ScreenIndex.InGame:
                if (_timer != null)
                {
                    _timer.Pause();
                }
                // Freezing the time scale stops physics while the pause menu is shown; the timer
                // is paused separately.
                Time.timeScale = 0.0f;
                ShowScreen(ScreenIndex.PauseMenu);
                break;
            case ScreenIndex.PauseMenu:
                if (_timer != null)
                {
                    _timer.Resume();
                }
                Time.timeScale = 1.0f;
                // Returns to the screen that was showing before the pause.
                ShowPreviousScreen();
                break;
            case ScreenIndex.GameOver:
                _levelManager.LoadMainMenu();
                break;
            case ScreenIndex.Crashed:
                // Cancel on the crash screen respawns at the last checkpoint.
                RestartLastCheckpoint();
                break;
            default:
                ShowPreviousScreen();
                break;
        }
    }

    public void RestartLevel()
    {
        if (_spawnController == null)
        {
            return;
        }

        AdvertManager.Instance.ShowInterstitial(false);

        if (_timer != null)
        {
            _timer.Restart(true);
        }

        // Leaves the pause or crash screen so play resumes on the in-game screen.
        if (_currentScreenIndex != ScreenIndex.InGame)
        {
            ShowPreviousScreen();
        }

        Time.timeScale = 1.0f;

        _spawnController.RespawnPlayer(true);

        if (_bikeController != null)
        {
            // StartLevel listens to the bike's OnFirstInput, so this runs after the respawn is set
            // up.
            _bikeController.ResetFirstInput();
        }
    }

    public void RestartLastCheckpoint()
    {
        if (_spawnController == null)
        {
            return;
        }

        // With no checkpoint reached, a checkpoint restart falls back to a full restart.
        if (_spawnController.NumberOfChecpointActivated == 0)
        {
            RestartLevel();
            return;
        }

        AdvertManager.Instance.ShowInterstitial(false);

        if (_timer != null)
        {
            // Resume rather than Restart: the run time keeps counting from where it was paused.
            _timer.Resume();
        }

        if (_currentScreenIndex != ScreenIndex.InGame)
        {
            ShowPreviousScreen();
        }


        Time.timeScale = 1.0f;

        _spawnController.RespawnPlayer(false);
    }

    public void SkipLevel()
    {
        if (_skipLevelScreen != null)
        {
            LevelData nextLevel = _skipLevelScreen.NextLevel;
            // Loads the next level directly only when it exists and is unlocked; otherwise the
            // skip screen is shown.
            if (nextLevel != null && !nextLevel.Locked)
            {
                _levelManager.LoadLevel(nextLevel.UniqueId);
                return;
            }
        }

        ShowScreen(ScreenIndex.SkipLevel);
    }
}
