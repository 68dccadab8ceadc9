/*
 * Each test drives the game through text commands passed to a Host built on the test's prefs file,
 * then checks both the text the commands return and the live engine objects. Run sends its lines
 * to the host in order and joins their outputs, so one assertion can search a whole sequence.
 * Because EngineTest's constructor resets the engine first, every test starts from the menu with
 * empty saved data. The constructor then clicks Play, so each test begins inside the first level.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's jobs, played from the menu's Play button through the host's commands.
/// </summary>
public class LevelTests : EngineTest
{
    private readonly Host _host;

    public LevelTests()
    {
        _host = new Host(_prefsPath, out _);
        Run("click Play", "frames 60");
    }

    /// <summary>
    /// The joined output keeps the commands' order, so a search for text covers every line sent in
    /// this call.
    /// </summary>
    private string Run(params string[] lines)
    {
        return string.Concat(lines.Select(_host.Run));
    }

    /// <summary>
    /// The body is looked up again on each read, so after a respawn or a reload this returns
    /// whichever TrialsBike_Body exists at that moment.
    /// </summary>
    private static Rigidbody Body
    {
        get { return GameObject.Find("TrialsBike_Body").GetComponent<Rigidbody>(); }
    }

    [Fact]
    public void ThrottleStartsTheTimerAndSpinsTheRearWheel()
    {
        // The Stats screen is absent before any input, which makes its later appearance depend on
        // the throttle.
        Assert.DoesNotContain("screen Stats", Run("look"));

        var log = Run("hold Throttle 60", "look");

        Assert.Contains("PostEvent Engine_Running", log);
        Assert.Contains("screen Stats", log);
        // The timer must have moved off zero, so the throttle has to start it and not merely show
        // the screen.
        Assert.DoesNotContain("Time: 0:00.00", log);
        Assert.True(GameObject.Find("RearWheel").GetComponent<Rigidbody>().angularVelocity.z < -10);
        Assert.NotEqual(Quaternion.identity, GameObject.Find("RearWheel").transform.rotation);
    }

    [Fact]
    public void CrashShowsCrashedAndRespawnReturnsToTheLastCheckpoint()
    {
        Run("hold Throttle 10", "enter TrialsBike_Body CheckpointUpper", "enter TrialsBike_Body CheckpointLower", "enter TrialsBike_Body BoostRamp", "touch Crate Conveyor 10");
        // The spawn point is read before the crash so it can be compared with the bike's position
        // after the respawn.
        var target = GameObject.Find("UpperSpawn").transform.position;
        Assert.True(GameObject.Find("Crate").transform.position.x > 33);

        var crash = Run("enter RiderBody Ground", "frames 30", "look");
        var respawn = Run("press Respawn", "frames 30", "look");

        Assert.Contains("ragdoll enabled", crash);
        Assert.Contains("screen Crashed", crash);
        Assert.DoesNotContain("screen Crashed", respawn);
        Assert.Contains("screen InGame", respawn);
        var bike = GameObject.Find("TrialsBike").transform.position;
        Assert.Equal(target.x, bike.x, 3);
        Assert.Equal(target.y, bike.y, 3);
        Assert.Equal(Vector3.zero, Body.velocity);
        // The crate was pushed past x = 33 before the crash, so returning to 32 shows that the
        // respawn also resets the crate.
        Assert.Equal(32f, GameObject.Find("Crate").transform.position.x, 3);
        Assert.NotNull(GameObject.Find("RiderBody"));
        // Exactly one BodyTrigger must remain, so respawning must not add a second rider trigger.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BodyTrigger>());
    }

    [Fact]
    public void FinishShowsTimesAwardsTheRewardAndAFasterRunBecomesTheBest()
    {
        // The finish group holds an unassigned slot beside its trigger.
        var groups = (System.Array)typeof(CheckpointManager).GetField("_checkpoints", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<CheckpointManager>());
        // Group index 2 is the one whose zones are replaced with Finish plus an empty slot, so the
        // finish run has to step over that empty entry.
        EngineHost.SetField(groups.GetValue(2), "_triggerZones", new[] { GameObject.Find("Finish").GetComponent<VelraVel.Common.Runtime.Utils.TriggerZone>(), null });
        var first = Run("hold Throttle 120", "enter TrialsBike_Body Checkpoint1", "enter TrialsBike_Body Finish", "frames 30", "look");
        var level = UnityEngine.Object.FindObjectOfType<LevelController>();
        var firstTime = level.CurrentTime;

        Assert.Contains("screen GameOver", first);
        Assert.Equal(firstTime, level.BestTime);
        Assert.Contains("Reward: +40", first);
        Assert.Equal(40, ObscuredPrefs.GetInt("currency-total", 0));
        // A time scale of 0 means the game-over screen freezes play.
        Assert.Equal(0f, Time.timeScale);

        // The second run holds the throttle for 30 frames instead of 120, and its shorter time is
        // expected to replace the best.
        var second = Run("click Replay", "frames 60", "hold Throttle 30", "enter TrialsBike_Body Finish", "frames 30", "look");
        level = UnityEngine.Object.FindObjectOfType<LevelController>();

        Assert.True(level.CurrentTime < firstTime);
        Assert.Equal(level.CurrentTime, level.BestTime);
        // The BestTime label must show exactly the text of the CurrentTime label from the same
        // output.
        Assert.Contains("BestTime: " + FindText(second, "CurrentTime"), second);

        Assert.Contains("loading scene 3", Run("click Next", "frames 60"));
        Assert.Equal("level-1-2", LevelManager.Instance.CurrentLevelData.UniqueId);
    }

    /// <summary>
    /// This returns the text after the first ": " on the first line whose trimmed text begins with
    /// the name and a colon. For example, "  Time: 0:00.00" gives "0:00.00". Enumerable.First
    /// throws if no line matches.
    /// </summary>
    private static string FindText(string look, string name)
    {
        return look.Split('\n').First(line => line.Trim().StartsWith(name + ":")).Split(": ")[1].Trim();
    }

    [Fact]
    public void CancelPausesAndResumesAndRestartStartsOver()
    {
        Run("hold Throttle 10");

        var paused = Run("press Cancel", "frames 30", "look");
        Assert.Contains("screen PauseMenu", paused);
        Assert.Equal(0f, Time.timeScale);
        var time = FindText(paused, "Time");
        // Thirty more frames while paused must leave the Time text unchanged, so the pause freezes
        // the timer.
        Assert.Equal(time, FindText(Run("frames 30", "look"), "Time"));

        var resumed = Run("press Cancel", "frames 30", "look");
        Assert.DoesNotContain("screen PauseMenu", resumed);
        Assert.Contains("screen InGame", resumed);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(time, FindText(resumed, "Time"));

        var restarted = Run("press Cancel", "frames 20", "click Restart", "look");
        Assert.Contains("screen InGame", restarted);
        Assert.Equal("0:00.00", FindText(restarted, "Time"));
        Assert.Equal(1f, Time.timeScale);

        // A level whose timer is unset pauses and resumes all the same.
        EngineHost.SetField(UnityEngine.Object.FindObjectOfType<LevelController>(), "_timer", null);
        // This checks that pausing and resuming still work after the private _timer field has been
        // set to null.
        Assert.Contains("screen PauseMenu", Run("press Cancel", "look"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("screen PauseMenu", Run("press Cancel", "look"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SkipLoadsAnOpenLevelAndUnlocksALockedOneForCurrency()
    {
        // The first level is finished before the pause, so the first Skip loads level-1-2 at once,
        // with no prompt.
        Run("hold Throttle 10", "enter TrialsBike_Body Finish", "frames 30", "click Replay", "frames 60", "press Cancel", "frames 20", "click Skip", "frames 60");
        Assert.Equal("level-1-2", LevelManager.Instance.CurrentLevelData.UniqueId);
        Assert.NotNull(GameObject.Find("TrialsBike"));

        var prompt = Run("press Cancel", "frames 20", "click Skip", "look");
        Assert.Contains("screen SkipLevel", prompt);
        Assert.Contains("SkipDescription: Unlock the next level for 20 coins", prompt);
        Run("click Unlock", "frames 60");
        Assert.Equal("level-1-3", LevelManager.Instance.CurrentLevelData.UniqueId);
        // The 20-coin unlock leaves 20 under currency-total.
        Assert.Equal(20, ObscuredPrefs.GetInt("currency-total", 0));

        var collection = Run("press Cancel", "frames 20", "click Skip", "look");
        Assert.Contains("SkipTitle: Collection 2", collection);
        // The collection unlock logs "answers unpaid" and changes nothing until a purchase is
        // simulated on the private product list below.
        Assert.Contains("answers unpaid", Run("click Unlock"));
        Assert.True(LevelManager.Instance.LevelCollections[1].Locked);
        Assert.Equal("level-1-3", LevelManager.Instance.CurrentLevelData.UniqueId);

        var products = (UnlockLevelCollectionProductData[])typeof(SkipLevelScreen)
            .GetField("_unlockCollectionProducts", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<SkipLevelScreen>());
        products[0].SimulatePaidPurchaseForTests();
        Run("frames 60");
        Assert.False(LevelManager.Instance.LevelCollections[1].Locked);
        Assert.Equal("level-2-1", LevelManager.Instance.CurrentLevelData.UniqueId);
    }

    [Fact]
    public void LeaningBackThroughAFullTurnCountsABackflipSavedForTheLevel()
    {
        Run("hold Throttle 5", "hold LeanBack 60");
        Run("press Cancel", "frames 20", "click Menu", "frames 60");

        // The count is read back by level id after returning to the menu, so it shows what was
        // saved for level-1-1.
        var stunts = new LevelStuntCount("level-1-1");
        Assert.True(stunts.Backflips >= 1);
        Assert.Equal(0, stunts.Frontflips);
    }

    [Fact]
    public void BoostersAndConveyorPushTheBikeAndTheSlowZoneSlowsTime()
    {
        Run("enter TrialsBike_Body BoostRamp");
        // Exact equality shows that the ramp sets the velocity outright, and SpeedBoost then
        // exactly doubles it to (16, 12, 0).
        Assert.Equal(new Vector3(8, 6, 0), Body.velocity);
        Run("enter TrialsBike_Body SpeedBoost");
        Assert.Equal(new Vector3(16, 12, 0), Body.velocity);
        Run("touch TrialsBike_Body Conveyor 5");
        Assert.True(Body.velocity.x > 16.4f);
        // The conveyor both adds speed past 16.4 and scrolls its own texture offset to the right.
        Assert.True(GameObject.Find("Conveyor").GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex").x > 0);

        Run("enter TrialsBike_Body SlowZone");
        // The slow zone lowers the time scale to somewhere within 0.2–0.9, and leaving it restores
        // exactly 1.
        Assert.InRange(Time.timeScale, 0.2f, 0.9f);
        Run("exit TrialsBike_Body SlowZone");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TutorialZonesWaitForThrottleAndForceLeaningBack()
    {
        var pulse = GameObject.Find("ThrottlePulse").transform;
        var panel = GameObject.Find("LeanBackPanel");
        Run("enter TrialsBike_Body TutorialThrottle", "frames 20");
        Assert.Equal(0f, Time.timeScale);
        // While the throttle zone holds time at 0, the pulse grows past its normal scale. Holding
        // the throttle then restores both the time scale and the pulse scale.
        Assert.True(pulse.localScale.x > 1.01f);
        Run("hold Throttle 130");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Vector3.one, pulse.localScale);

        Assert.Contains("LeanBackPanel plays Show", Run("enter TrialsBike_Body TutorialLeanBack"));
        Assert.Equal(0f, Time.timeScale);
        // The Animator writes "plays Show" and "plays Hide" to the log. Time stays frozen and the
        // panel stays active until the bike enters TutorialLeanBackEnd.
        Assert.Contains("LeanBackPanel plays Hide", Run("hold LeanBack 5"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(panel.activeSelf);
        Run("enter TrialsBike_Body TutorialLeanBackEnd");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CameraAndSceneryFollowTheBike()
    {
        var horizonY = GameObject.Find("Horizon").transform.position.y;
        Run("enter TrialsBike_Body BoostRamp", "frames 60");

        var body = Body.transform.position;
        var camera = GameObject.Find("MainCamera").transform.position;
        // The camera trails the body by at most 3 units in x, the shadow matches the body exactly,
        // the horizon keeps its height, and the sky stays within half a unit behind the camera.
        Assert.InRange(camera.x, body.x - 3, body.x);
        Assert.True(body == GameObject.Find("Shadow").transform.position);
        Assert.Equal(horizonY, GameObject.Find("Horizon").transform.position.y);
        Assert.InRange(GameObject.Find("Sky").transform.position.x, camera.x - 0.5f, camera.x);
    }
}
