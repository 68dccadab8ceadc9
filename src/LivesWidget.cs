/*
 * Shows the player's lives and the countdown to the next extra life by following events from the
 * LivesManager singleton. OnEnable reads the current count and subscribes, and OnDisable
 * unsubscribes. A lives change picks an earn or spend text effect. A timer change shows, hides or
 * reformats the delay text.
 */
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

public class LivesWidget : MonoBehaviour
{
    [SerializeField]
    private TextField _livesText;
    [SerializeField]
    private TextField _extraLivesDelayText;
    [SerializeField]
    private TextUpdateEffect _earnEffect;
    [SerializeField]
    private TextUpdateEffect _spendEffect;
    
    /// <summary>
    /// Last count seen; the earn or spend choice compares against this, not against the event's
    /// previous amount.
    /// </summary>
    private int _lives;
    
    private LivesManager _livesManager;

    private void OnEnable() {
        _livesManager = SingletonMonoBehaviour<LivesManager>.Instance;
        _lives = _livesManager.Lives;
        if(_livesText != null)
            _livesText.text = _livesManager.LivesText;
        _livesManager.OnLivesValueChanged += HandleOnLivesValueChanged;
        _livesManager.OnTimerValueChanged += HandleOnTimerValueChanged;
    }
    
    private void OnDisable() {
        if(_livesManager == null)
            return;
        _livesManager.OnLivesValueChanged -= HandleOnLivesValueChanged;
        _livesManager.OnTimerValueChanged -= HandleOnTimerValueChanged;
    }
    
    private void HandleOnLivesValueChanged(int previousAmount, int currentAmount) {
        // An unchanged count is treated as spent. If the matching effect is missing, the plain
        // text field is set instead.
        bool livesEarned = _lives < currentAmount;
        _lives = currentAmount;
        if (livesEarned && _earnEffect != null)
            _earnEffect.UpdateText(_livesManager.LivesText);
        else if(!livesEarned && _spendEffect != null)
            _spendEffect.UpdateText(_livesManager.LivesText);        
        else if(_livesText != null)
            _livesText.text =_livesManager.LivesText;
    }

    private void HandleOnTimerValueChanged(bool show, long extraLivesDelay) {
        if(_extraLivesDelayText == null)
            return;
        // A delay of -1 hides the timer text instead of formatting it.
        if(extraLivesDelay == -1) {
            if(_extraLivesDelayText.gameObject.activeSelf)
                _extraLivesDelayText.gameObject.SetActive(false);
            return;
        }
        if(!_extraLivesDelayText.gameObject.activeSelf)
            _extraLivesDelayText.gameObject.SetActive(true);
        // The delay value is taken as TimeSpan ticks.
        _extraLivesDelayText.text = FormatTimeSpan(new System.TimeSpan(extraLivesDelay));
    }
    
    /// <summary>
    /// Builds a countdown that drops leading zero parts, and the code expects the hours part to be
    /// empty below one hour. Worked cases: 5 min 7 s gives "05:07", 0 min 30 s gives "30s", 1 h 2
    /// min 3 s gives "01:02:03", and a zero span gives an empty string.
    /// </summary>
    private static string FormatTimeSpan(System.TimeSpan timeSpan) {
        string tempTimer = string.Format("{0:00\':\';;}", System.Math.Floor(timeSpan.TotalHours));
        if (string.IsNullOrEmpty(tempTimer)) {
            if (timeSpan.Minutes > 0)
                tempTimer = string.Format("{0:00}:",timeSpan.Minutes);
        }else {
            tempTimer += string.Format("{0:00}:",timeSpan.Minutes);
        }
        if (string.IsNullOrEmpty(tempTimer)) {
            if(timeSpan.Seconds > 0)
                tempTimer = string.Format("{0:00}s", timeSpan.Seconds);
        }else {
            tempTimer += string.Format("{0:00}", timeSpan.Seconds);
        }
        return tempTimer;
    }
}
