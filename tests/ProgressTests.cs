/*
 * Checks level progress, best times, rewards and lives against the game classes directly.
 * MakeCollection sets a collection's private fields by reflection and then calls Initialize, which
 * applies the accessibility rule and reads any saved progress, so a second collection built with
 * the same id shows what was persisted. LockedStates turns a collection's levels into lock flags
 * for array comparison. The manager tests use the singleton instances, so their starting values
 * come from the shared test setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests : EngineTest
{
    /// <summary>
    /// Level ids are the collection id plus a zero-based index, so "seq" with two levels gives
    /// seq-0 and seq-1, which is also how saved progress is found again.
    /// </summary>
    private static LevelCollection MakeCollection(string id, bool startUnlocked, LevelCollectionAccessibility accessibility, int levelCount)
    {
        var levels = new List<LevelData>();
        for (var i = 0; i < levelCount; i++)
        {
            var level = new LevelData();
            EngineHost.SetField(level, "_uniqueId", id + "-" + i);
            levels.Add(level);
        }
        var collection = new LevelCollection();
        EngineHost.SetField(collection, "_uniqueId", id);
        EngineHost.SetField(collection, "_startUnlocked", startUnlocked);
        EngineHost.SetField(collection, "_levelAccessibility", accessibility);
        EngineHost.SetField(collection, "_levels", levels);
        collection.Initialize();
        return collection;
    }

    private static bool[] LockedStates(LevelCollection collection)
    {
        return collection.Levels.ConvertAll(level => level.Locked).ToArray();
    }

    [Fact]
    public void AccessibilityModesDecideWhichLevelsStartOpen()
    {
        // A collection that starts locked keeps every level locked whatever its rule; among
        // unlocked ones, the sequential rule opens only the first level.
        Assert.Equal(new[] { false, false, false }, LockedStates(MakeCollection("all", true, LevelCollectionAccessibility.AllLevelsInCollectionAreUnlocked, 3)));
        Assert.Equal(new[] { true, true, true }, LockedStates(MakeCollection("none", true, LevelCollectionAccessibility.AllLevelsLocked, 3)));
        Assert.Equal(new[] { false, true, true }, LockedStates(MakeCollection("seq", true, LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion, 3)));
        Assert.Equal(new[] { true, true, true }, LockedStates(MakeCollection("bought", false, LevelCollectionAccessibility.AllLevelsInCollectionAreUnlocked, 3)));
    }

    [Fact]
    public void UnlockOpensALockedCollectionByItsRule()
    {
        var collection = MakeCollection("seq", false, LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion, 2);

        // Unlocking applies the sequential rule, so the first level opens and becomes the last
        // unlocked level.
        collection.Unlock();

        Assert.False(collection.Locked);
        Assert.Equal(new[] { false, true }, LockedStates(collection));
        Assert.Same(collection.Levels[0], collection.LastUnlockedLevel);
    }

    [Fact]
    public void CompletingALevelOpensTheNextOnceAndSavesIt()
    {
        var collection = MakeCollection("seq", true, LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion, 2);

        // CompleteLevel returns true only the first time a level is completed; completing the last
        // one marks the collection complete, and the reloaded copy shows this was saved.
        Assert.True(collection.CompleteLevel(collection.Levels[0]));
        Assert.False(collection.CompleteLevel(collection.Levels[0]));
        Assert.True(collection.CompleteLevel(collection.Levels[1]));

        Assert.True(collection.Completed);
        var reloaded = MakeCollection("seq", true, LevelCollectionAccessibility.LevelUnlockedOnPreviousLevelCompletion, 2);
        Assert.True(reloaded.Levels[1].Completed);
    }

    [Fact]
    public void LevelManagerMovesToTheNextLevelThenToTheNextCollection()
    {
        var manager = LevelManager.Instance;
        var first = manager.LevelCollections[0];
        // The manager starts on the first level of the first collection.
        Assert.Same(first.Levels[0], manager.CurrentLevelData);

        manager.CompleteLevel();
        Assert.Same(first.Levels[1], manager.CurrentLevelData);
        Assert.False(manager.CurrentLevelData.Locked);

        // Completing levels until the collection changes shows the last level handing over to the
        // next collection's first level.
        while (manager.CurrentLevelCollection == first)
        {
            manager.CompleteLevel();
        }
        Assert.Same(manager.LevelCollections[1], manager.CurrentLevelCollection);
        Assert.Same(manager.LevelCollections[1].Levels[0], manager.CurrentLevelData);
        Assert.True(first.Completed);
    }

    [Fact]
    public void CheckpointTimesKeepTheLowerTimeAndReadBack()
    {
        // An id with no saved times reports -1 as its best.
        var times = new CheckpointTimes("level");
        Assert.Equal(-1, times.GetBestTimeInSeconds());
        times.UpdateCurrentCheckpointTime(0, 0, 5f);
        times.UpdateCurrentCheckpointTime(2, 1, 30f);
        times.Save();
        // A slower time after saving leaves the best for that checkpoint at 5.
        times.UpdateCurrentCheckpointTime(0, 0, 9f);
        Assert.Equal(5f, times.GetBestTimeForCheckpointInSeconds(0, 0));

        var second = new CheckpointTimes("level");
        Assert.True(second.Initialized);
        // This run is slower at (0,0), 6 against 5, but faster at (2,1), 28 against 30; each
        // checkpoint keeps its own lower time, and the overall best reads 25, the time at (2,0).
        second.UpdateCurrentCheckpointTime(0, 0, 6f);
        second.UpdateCurrentCheckpointTime(2, 0, 25f);
        second.UpdateCurrentCheckpointTime(2, 1, 28f);
        second.Save();

        var third = new CheckpointTimes("level");
        Assert.Equal(5f, third.GetBestTimeForCheckpointInSeconds(0, 0));
        Assert.Equal(28f, third.GetBestTimeForCheckpointInSeconds(2, 1));
        Assert.Equal(25f, third.GetBestTimeInSeconds());
        // A checkpoint never timed reads -1.
        Assert.Equal(-1, third.GetBestTimeForCheckpointInSeconds(1, 0));
    }

    [Fact]
    public void LevelRewardPaysByTheFastestThresholdMet()
    {
        var reward = new LevelReward("level");
        // The default pay is 5, rising to 10 at 60 s or faster and to 20 at 30 s or faster.
        EngineHost.SetField(reward, "_defaultCurrencyEarned", 5);
        EngineHost.SetField(reward, "_achievements", new List<LevelReward.Achievement>
        {
            new LevelReward.Achievement { TimeInTicks = 60 * TimeSpan.TicksPerSecond, CurrencyEarned = 10 },
            new LevelReward.Achievement { TimeInTicks = 30 * TimeSpan.TicksPerSecond, CurrencyEarned = 20 },
        });

        // 90 s meets no threshold (0), 45 s meets one of two (0.5) and 20 s meets both (1); the
        // three percentages then pay 5, 10 and 20.
        Assert.Equal(0f, reward.GetAchievementPercentageForTime(90 * TimeSpan.TicksPerSecond));
        Assert.Equal(0.5f, reward.GetAchievementPercentageForTime(45 * TimeSpan.TicksPerSecond));
        Assert.Equal(1f, reward.GetAchievementPercentageForTime(20 * TimeSpan.TicksPerSecond));
        Assert.Equal(5, reward.GetRewardForAchievement(0f));
        Assert.Equal(10, reward.GetRewardForAchievement(0.5f));
        Assert.Equal(20, reward.GetRewardForAchievement(1f));
    }

    [Fact]
    public void LivesRiseStepByStepAndALevelCostIsAllOrNothing()
    {
        var lives = LivesManager.Instance;
        var steps = new List<string>();
        // AddLives(3) raises the change event once per life, so listeners see three single steps.
        lives.OnLivesValueChanged += (previous, current) => steps.Add(previous + ">" + current);
        var noMoreLives = 0;
        lives.NoMoreLivesEvent.AddListener(() => noMoreLives++);
        var start = lives.Lives;

        lives.AddLives(3);
        Assert.Equal(new[] { start + ">" + (start + 1), (start + 1) + ">" + (start + 2), (start + 2) + ">" + (start + 3) }, steps);

        var level = new LevelData();
        // A cost one above the current count fails without taking any lives and fires the
        // no-more-lives event once.
        EngineHost.SetField(level, "_costToPlay", start + 4);
        Assert.False(lives.ConsumeLevelCost(level));
        Assert.Equal(start + 3, lives.Lives);
        Assert.Equal(1, noMoreLives);

        // A cost of 2 is taken whole, and the static reader agrees with the instance.
        EngineHost.SetField(level, "_costToPlay", 2);
        Assert.True(lives.ConsumeLevelCost(level));
        Assert.Equal(start + 1, LivesManager.GetCurrentLives());
    }
}
