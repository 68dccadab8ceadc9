using System;
using UnityEngine;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Ends a finished run: shows its time, best time and reward, awards the reward and stops time.
/// </summary>
public class GameOverSequence : MonoBehaviour
{
    [SerializeField] private TextField _currentTimeText;
    [SerializeField] private TextField _bestTimeText;
    [SerializeField] private TextField _rewardText;

    /// <summary>
    /// The reward is what the level's LevelReward gives for the run's time; a level without one
    /// gives nothing.
    /// </summary>
    public void TriggerSequence(LevelController levelController)
    {
        _currentTimeText.text = FormatTime(levelController.CurrentTime);
        _bestTimeText.text = FormatTime(levelController.BestTime);

        var reward = 0;
        var levelReward = levelController.LevelReward;
        if (levelReward != null)
        {
            var timeInTicks = TimeSpan.FromSeconds(levelController.CurrentTime).Ticks;
            reward = levelReward.GetRewardForAchievement(levelReward.GetAchievementPercentageForTime(timeInTicks));
            SingletonMonoBehaviour<CurrencyManager>.Instance.AddCurrency(reward);
        }
        _rewardText.text = "+" + reward;

        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Same layout as the Timer, e.g. 75.456 s reads "1:15.45".
    /// </summary>
    private static string FormatTime(float seconds)
    {
        var time = TimeSpan.FromSeconds(seconds);
        return string.Format("{0:#0}:{1:00}.{2:00}", time.Minutes, time.Seconds, time.Milliseconds / 10);
    }
}
