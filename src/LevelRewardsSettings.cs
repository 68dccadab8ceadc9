/*
 * Settings asset, loaded as a resource singleton, that lists LevelReward entries and exposes them
 * as a dictionary keyed by level id, built on first use.
 */
using System.Collections.Generic;
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;


[ResourceSingleton("Assets/Resources/Settings", false)]
public class LevelRewardsSettings : ResourceSingleton<LevelRewardsSettings>
{
    [SerializeField]
    private List<LevelReward> _levelRewards;

    private Dictionary<string, LevelReward> _levelAchievementsDictionary;

    public Dictionary<string, LevelReward> LevelAchievements {
        get
        {
            // Built once on first access and then cached, so later changes to _levelRewards don't
            // show up.
            if (_levelAchievementsDictionary == null)
            {
                if (_levelRewards == null)
                {
                    // A null list gives a new empty dictionary without caching it, so the build is
                    // tried again on the next access.
                    return new Dictionary<string, LevelReward>();
                }
                
                _levelAchievementsDictionary = new Dictionary<string, LevelReward>(_levelRewards.Count);
                foreach (var levelReward in _levelRewards)
                {
                    // When level ids repeat, the first entry is kept.
                    if (!_levelAchievementsDictionary.ContainsKey(levelReward.LevelId))
                    {
                        _levelAchievementsDictionary.Add(levelReward.LevelId, levelReward);
                    }
                }
            }
            return _levelAchievementsDictionary;
        }
    }
}
