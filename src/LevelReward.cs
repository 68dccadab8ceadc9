/*
 * Reward table for one level, made of achievement time limits in ticks, each with a currency
 * amount, plus a default amount. GetAchievementPercentageForTime turns a finish time into a
 * fraction of the list. GetRewardForAchievement maps that fraction back to the matching
 * achievement's currency.
 */
using System;
using System.Collections.Generic;
using VelraVel.Common.Runtime.Attributes;
using UnityEngine;

[Serializable]
public class LevelReward
{
    [SerializeField]
    private string _levelId;

    [SerializeField]
    private int _defaultCurrencyEarned;

    [SerializeField]
    private List<Achievement> _achievements;

    public LevelReward(string levelId, int achievementCount = 2)
    {
        _levelId = levelId;

        // Adds blank achievements, to be filled in through serialization.
        if (achievementCount > 0)
        {
            _achievements = new List<Achievement>(achievementCount);
            for (var i = 0; i < achievementCount; i++)
            {
                _achievements.Add(new Achievement());
            }
        }
    }

    public string LevelId
    {
        get { return _levelId; }
    }

    public int DefaultCurrencyEarned
    {
        get { return _defaultCurrencyEarned; }
    }

    public float GetAchievementPercentageForTime(long timeInTicks)
    {
        var percentage = 0f;
        for (var i = 0; i < _achievements.Count; i++)
        {
            var achievement = _achievements[i];
            // The last achievement whose limit is met decides; e.g. with limits of 60 and 30
            // seconds, 45 seconds meets only the first and gives 0.5, while 25 seconds gives 1.
            if (timeInTicks > achievement.TimeInTicks)
            {
                continue;
            }
            percentage = (float)(i + 1) / _achievements.Count;
        }
        return percentage;
    }

    public int GetRewardForAchievement(float achievementPercentage)
    {
        if (achievementPercentage <= 0)
        {
            return _defaultCurrencyEarned;
        }
        // Maps the fraction back to an index; with 2 achievements, 0.5 gives index 0 and 1.0 gives
        // index 1.
        var index = (int)(_achievements.Count * achievementPercentage) - 1;
        if (index >= _achievements.Count)
        {
            return _defaultCurrencyEarned;
        }
        return _achievements[index].CurrencyEarned;
    }

    [Serializable]
    public class Achievement : SerializableCustomData
    {
        [TimeSpan]
        [SerializeField]
        public long TimeInTicks;
        [SerializeField]
        public int CurrencyEarned;
    }
}
