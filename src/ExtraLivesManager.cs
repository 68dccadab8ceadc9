/*
 * Refills lives over real time up to _maxLives, counting each refill interval of _delay ticks from
 * a UTC tick time stored in ObscuredPrefs. Initialise must run first: it subscribes to
 * LivesManager and grants every life that came due while the app was closed. After that, each
 * UpdateTime call adds one life when the stored time passes and reports the remaining delay to
 * LivesManager. When lives fall from the maximum, OnLivesValueChanged starts a fresh countdown.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[CreateAssetMenu(fileName = "Extra Lives Manager")]
public class ExtraLivesManager : IRealtime
{
    [SerializeField]
    private uint _maxLives;
    [NonSerialized]
    private const string Key = "date-for-next-life";
    [NonSerialized]
    private long _dateInTicksForNextLife;

    [NonSerialized]
    private LivesManager _livesManager;

    public override void Initialise()
    {
        _livesManager = LivesManager.Instance;
        _livesManager.OnLivesValueChanged += OnLivesValueChanged;

        // At full lives nothing is due yet; the handler subscribed above starts the timer once
        // lives drop.
        if (_livesManager.Lives >= _maxLives)
        {
            return;
        }

        var nowTicks = DateTime.UtcNow.Ticks;
        // With no stored value the default is one full interval from now, so a first run starts a
        // new countdown.
        _dateInTicksForNextLife =
            ObscuredPrefs.GetLong(Key, nowTicks + _delay);

        var nowDateTicks = DateTime.UtcNow.Ticks;
        var deltaTicks = Math.Abs(_dateInTicksForNextLife - nowDateTicks);

        if (_dateInTicksForNextLife < nowDateTicks)
        {
            // Counts every interval that has passed; e.g. with _delay 10 and the due time 25 ticks
            // in the past, 1 + 25 / 10 = 3 lives, which AddLives then caps.
            AddLives(1u + (uint)(deltaTicks / _delay));

            if (_livesManager.Lives < _maxLives)
            {
                // Keeps the part of the interval already used; in the same example 10 - 25 % 10 =
                // 5, so the next life is due 5 ticks from now.
                _dateInTicksForNextLife = nowDateTicks + (_delay - deltaTicks % _delay);
                ObscuredPrefs.SetLong(Key, _dateInTicksForNextLife);
                ObscuredPrefs.Save();
                _livesManager.UpdateExtraLivesDelay(true, _dateInTicksForNextLife - nowDateTicks);
            }
            else
            {
                _dateInTicksForNextLife = -1;
                _livesManager.UpdateExtraLivesDelay(false, -1);
            }
        }
        else
        {
            _livesManager.UpdateExtraLivesDelay(true, _dateInTicksForNextLife - nowDateTicks);
        }
    }

    public override void UpdateTime()
    {
        // At full lives this call only tells LivesManager to hide the countdown.
        if (_livesManager.Lives >= _maxLives)
        {
            _livesManager.UpdateExtraLivesDelay(false, -1);
            return;
        }

        var deltaTicks = _dateInTicksForNextLife - DateTime.UtcNow.Ticks;
        if (deltaTicks <= 0)
        {
            // Adds one life per call, and the next interval counts from now rather than from the
            // missed due time.
            AddLives(1);
            if (_livesManager.Lives < _maxLives)
            {
                _dateInTicksForNextLife = DateTime.UtcNow.Ticks + _delay;
                ObscuredPrefs.SetLong(Key, _dateInTicksForNextLife);
                ObscuredPrefs.Save();
                _livesManager.UpdateExtraLivesDelay(true, _dateInTicksForNextLife - DateTime.UtcNow.Ticks);
            }
            else
            {
                _dateInTicksForNextLife = -1;
                _livesManager.UpdateExtraLivesDelay(false, -1);
            }
            return;
        }
        
        _livesManager.UpdateExtraLivesDelay(true, deltaTicks);
    }

    private void AddLives(uint numberOfLivesToAdd)
    {
        var prevLives = (uint)_livesManager.Lives;
        // Caps the grant at the room left below the maximum; e.g. max 5, 3 lives, 4 requested
        // gives 2.
        numberOfLivesToAdd = Math.Max(Math.Min(_maxLives - prevLives, numberOfLivesToAdd), 0u);
        _livesManager.AddLives((int)numberOfLivesToAdd);
    }

    private void OnLivesValueChanged(int previousNumberOfLives, int currentNumberOfLives)
    {
        // Only a drop away from the maximum restarts the timer, so losing a life at a lower count
        // keeps the running countdown.
        if (previousNumberOfLives == _maxLives && currentNumberOfLives <= _maxLives - 1)
        {
            _dateInTicksForNextLife = DateTime.UtcNow.Ticks + _delay;
            ObscuredPrefs.SetLong(Key, _dateInTicksForNextLife);
            ObscuredPrefs.Save();
        }
    }

    private void OnDisable()
    {
        // Skips unsubscribing when Initialise never ran.
        if (_livesManager == null)
        {
            return;
        }
        _livesManager.OnLivesValueChanged -= OnLivesValueChanged;
    }
}
