/*
 * Each test builds a Host over the shared prefs path, sends text commands such as click, look,
 * frames, press and hold, and checks the text each returns or the state of the singleton managers.
 * Building a second Host over the same path acts as a restart, so prefs written between hosts show
 * what survives a relaunch. PopupShown and LivesTextScale read the live scene directly instead of
 * the host's text. Tests that need time to pass either run frames or sleep the thread, since the
 * lives refill is checked against the real clock.
 */
using System;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using VelraVel.Common.Runtime.Gui;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The menu's jobs, played through the host's commands.
/// </summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// Boots a host and discards its boot log; tests that check boot output call the constructor
    /// themselves.
    /// </summary>
    private Host Start()
    {
        return new Host(_prefsPath, out _);
    }

    /// <summary>
    /// True while any Popup object exists in the scene, found by a scene search rather than from
    /// host output.
    /// </summary>
    private static bool PopupShown
    {
        get { return Object.FindObjectOfType<Popup>() != null; }
    }

    /// <summary>
    /// Tests compare this animated scale with 1 to tell a shrinking pulse on the lives text from a
    /// growing one.
    /// </summary>
    private static float LivesTextScale
    {
        get { return Object.FindObjectOfType<TextMeshProScaleHelper>().AnimatedScale; }
    }

    [Fact]
    public void BootShowsTheMenuAndNavigationMovesTheCameraAndTheHeader()
    {
        string boot;
        var host = new Host(_prefsPath, out boot);
        Assert.Contains("loading scene 0", boot);
        Assert.Contains("Start_Music", boot);
        // The look output lists screens, texts and animator states; five lives is the count the
        // later tests spend down.
        var look = host.Run("look");
        Assert.Contains("screen MainMenuScreen", look);
        Assert.Contains("LivesText: x5", look);
        Assert.DoesNotContain("screen LevelSelectScreen", look);

        // Entering the level list plays the menu camera backwards and Back plays it forwards, so
        // each click undoes the other.
        Assert.Contains("MenuCamera backwards", host.Run("click LevelSelect"));
        look = host.Run("look");
        Assert.Contains("screen LevelSelectScreen", look);
        Assert.DoesNotContain("screen MainMenuScreen", look);
        Assert.Contains("MenuCamera forwards", host.Run("click Back"));
        Assert.Contains("screen MainMenuScreen", host.Run("look"));

        host.Run("click HeaderDown");
        Assert.Contains("animator HeaderScreen: DropDown", host.Run("look"));
        host.Run("click HeaderUp");
        Assert.DoesNotContain("DropDown", host.Run("look"));
    }

    [Fact]
    public void LevelButtonsPromptWhenLockedAndLoadThroughTheLoadingSceneForTheirCost()
    {
        var host = Start();
        host.Run("click LevelSelect");
        // The second level starts locked, so clicking it opens a prompt instead of loading.
        Assert.Contains("animator level-1-2-Lock: Locked", host.Run("look"));

        host.Run("click level-1-2");
        Assert.True(PopupShown);
        host.Run("click PopupAccept");
        Assert.False(PopupShown);

        var click = host.Run("click level-1-1");
        // Playing a level loads scene 1 first and takes a life at once: 5 becomes 4, and the lives
        // text shrinks below 0.95 scale.
        Assert.Contains("loading scene 1", click);
        Assert.Equal(4, LivesManager.Instance.Lives);
        Assert.Contains("LivesText: x4", host.Run("look"));
        Assert.True(LivesTextScale < 0.95f);
        // Sixty frames later scene 2 has loaded and the clicked level is current.
        Assert.Contains("loading scene 2", host.Run("frames 60"));
        Assert.Equal("level-1-1", LevelManager.Instance.CurrentLevelData.UniqueId);
    }

    [Fact]
    public void LivesRunOutIntoAPromptAndRefillOverRealTime()
    {
        var host = Start();
        // Five rounds of play, cancel and return to the menu spend the five starting lives one by
        // one.
        for (var play = 0; play < 5; play++)
        {
            host.Run("click Play");
            host.Run("frames 60");
            host.Run("press Cancel");
            host.Run("frames 30");
            host.Run("click Menu");
            host.Run("frames 30");
        }
        Assert.Equal(0, LivesManager.Instance.Lives);
        // With no lives left, the timer text ends in a reading of 09 and two more digits.
        Assert.Matches("LivesText: x0\\s+LivesTimer: [0-9:]*09:[0-9]{2}\\n", host.Run("look"));
        host.Quit();

        // The clock goes on while the game is closed: the next life is now due in three seconds.
        var due = DateTime.UtcNow.AddSeconds(3);
        // The next-life time is written as UTC ticks before restarting, so the new host finds a
        // life three seconds from due.
        ObscuredPrefs.SetLong("date-for-next-life", due.Ticks);
        host = Start();
        // With zero lives, Play opens a prompt, and rejecting it leaves lives at zero.
        host.Run("click Play");
        Assert.True(PopupShown);
        host.Run("click PopupReject");
        Assert.False(PopupShown);
        Assert.Equal(0, LivesManager.Instance.Lives);

        // Sleeping until 50 ms past the due time makes the refill land within the following
        // frames.
        Thread.Sleep(due - DateTime.UtcNow + TimeSpan.FromMilliseconds(50));
        var refill = host.Run("frames 20");
        Assert.Equal(1, LivesManager.Instance.Lives);
        // The refill grows the lives text past 1.05 scale and must not load any scene.
        Assert.DoesNotContain("loading scene", refill);
        Assert.True(LivesTextScale > 1.05f);
        Assert.Contains("LivesText: x1", host.Run("look"));

        // A level of another collection that waits for lives plays in its own collection.
        var manager = LevelManager.Instance;
        // The second collection is opened directly so its level can be picked from the list.
        manager.UnlockLevelCollection(manager.LevelCollections[1]);
        host.Run("click LevelSelect");
        host.Run("click level-2-2");
        // Adding a life after the click lets the waiting level go ahead; both the level and its
        // collection must become current.
        LivesManager.Instance.AddLives(1);
        Assert.Equal("level-2-2", manager.CurrentLevelData.UniqueId);
        Assert.Same(manager.LevelCollections[1], manager.CurrentLevelCollection);
    }

    [Fact]
    public void SkinsAreBrowsedBoughtWithCurrencyAndKeptAcrossARestart()
    {
        var host = Start();
        // 60 covers the $50 skin but not the $150 one, which decides the two purchases below.
        CurrencyManager.Instance.AddCurrency(60);
        host.Run("click VehicleSelect");
        host.Run("click Back");
        host.Run("click VehicleSelect");
        // The first skin shown is already owned, so no cost line appears.
        Assert.DoesNotContain("Cost:", host.Run("look"));
        host.Run("click Previous");
        Assert.Contains("Cost: $150", host.Run("look"));
        host.Run("click Next");

        host.Run("click Next");
        var look = host.Run("look");
        Assert.Contains("Cost: $50", look);
        Assert.Contains("animator Bike: Locked", look);
        // Buying for 50 out of 60 succeeds and reports the skin and price; the cost line then
        // disappears because the skin is owned.
        Assert.Contains("purchased_skin-blue_cost_50", host.Run("click Buy"));
        Assert.DoesNotContain("Cost:", host.Run("look"));

        host.Run("click Next");
        // The remaining 10 cannot cover 150, so the purchase fails and the skin keeps its price.
        Assert.Contains("purchase_failed_skin-gold", host.Run("click Buy"));
        Assert.Contains("Cost: $150", host.Run("look"));
        host.Run("click Previous");

        // A restart keeps the bought skin selected and unlocked.
        Start();
        Assert.Equal("skin-blue", VehicleSelectManager.Instance.SelectedItem.UniqueId);
        Assert.False(VehicleSelectManager.Instance.SelectedItem.Locked);

        // A saved id matching no skin must still leave an unlocked skin selected after the
        // restart.
        ObscuredPrefs.SetString("selectedskin", "skin-gone");
        Start();
        Assert.False(VehicleSelectManager.Instance.SelectedItem.Locked);
    }

    [Fact]
    public void SoundTogglesSetWwiseStatesAndPersist()
    {
        var host = Start();
        host.Run("click Settings");
        Assert.Contains("animator Music: Enabled", host.Run("look"));
        // Each toggle reports the audio state it sets, and both OFF states are replayed into the
        // next host's boot log.
        Assert.Contains("Wwise: SetState Music_State = OFF", host.Run("click Music"));
        Assert.Contains("Wwise: SetState Audio_State = OFF", host.Run("click Sound"));
        Assert.Contains("Wwise: SetState Menu_Theme = Night", host.Run("click NightTheme"));

        string boot;
        host = new Host(_prefsPath, out boot);
        Assert.Contains("Music_State = OFF", boot);
        Assert.Contains("Audio_State = OFF", boot);
        host.Run("click Settings");
        // After the restart the Music animator shows an empty state instead of Enabled.
        Assert.Contains("animator Music: \n", host.Run("look"));
    }

    [Fact]
    public void LinksOpenTheirAddressesAndRatingStopsTheRatingPrompts()
    {
        var host = Start();
        // Rate later hides the rating prompt without stopping later prompts, unlike RateUs below.
        host.Run("click AskRating");
        Assert.Contains("RateUsText", host.Run("look"));
        host.Run("click RateLater");
        Assert.DoesNotContain("RateUsText", host.Run("look"));

        host.Run("click Settings");
        Assert.Contains("animator RateUs: Enabled", host.Run("look"));
        EngineHost.SetField(OtherSettings.Instance, "_androidRateUsUrl", "https://example.com/android-rate");
        Assert.Contains("open URL https://example.com/privacy", host.Run("click Privacy"));
        Assert.Contains("open URL https://example.com/about", host.Run("click MoreGames"));
        Assert.Contains("open URL https://example.com/community", host.Run("click Community"));
        // Using RateUs stops later rating prompts and, after a restart, the RateUs button is no
        // longer shown as enabled.
        Assert.Contains("open URL https://example.com/rate", host.Run("click RateUs"));
        host.Run("click AskRating");
        Assert.DoesNotContain("RateUsText", host.Run("look"));

        host = Start();
        host.Run("click Settings");
        Assert.DoesNotContain("animator RateUs: Enabled", host.Run("look"));
    }

    [Fact]
    public void AnUnreadableLineOrAButtonNotShownIsReportedAndSkipped()
    {
        var host = Start();
        // Unreadable commands echo the line back in an error, and clicking a button not on screen
        // is reported, yet the main menu stays up.
        Assert.StartsWith("cannot read 'hold Nothing 3'", host.Run("hold Nothing 3"));
        Assert.StartsWith("cannot read 'frames x'", host.Run("frames x"));
        // Carriage returns are stripped so the expected text holds with either line ending.
        Assert.Equal("no button named Buy is shown\n", host.Run("click Buy").Replace("\r", ""));
        Assert.Contains("screen MainMenuScreen", host.Run("look"));
    }

    [Fact]
    public void CameraHelperPlaysBackwardsOnceThenForwardsAgain()
    {
        var host = Start();
        // A backward play in between does not stop the camera playing forwards again on the next
        // click.
        Assert.Contains("GarageCamera forwards", host.Run("click CameraForward"));
        Assert.Contains("GarageCamera backwards", host.Run("click CameraBackward"));
        Assert.Contains("GarageCamera forwards", host.Run("click CameraForward"));
    }
}
