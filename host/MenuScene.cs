/*
 * Builds the main menu scene in code, plus the popup prefab its prompts use. MenuScene.Build makes
 * the menu root with its ScreenController and five screens, then fills each screen with buttons
 * whose components or runtime listeners point at objects made earlier in the same call. It
 * generates one button for each level of every collection in WorldSettings, named by the level's
 * id so Host's click command can find it. Prompt listeners are added to the LevelManager and
 * LivesManager singletons. The level select, vehicle select and settings screens are hidden only
 * at the end, after their contents exist.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;
// Inside MenuScene the name Build is its own method, so the helpers go by B.
using B = Build;

/// <summary>
/// Scene 0, the main menu, as its scene file would hold it, and the popup prefab its prompts load.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Creates the menu: screens, buttons, lives widget, level and skin select, settings, prompts.
    /// </summary>
    public static void Build()
    {
        var menu = B.Make("Menu");
        B.Add<HideNextLevelAd>(menu);
        B.Add<DontDestroy>(B.Make("Persistent"));
        B.Add<AudioManager>(B.Make("AudioManager"));
        // There are two path animators, one for the main menu camera and one for the garage;
        // CameraPathHelper drives only the garage one.
        var menuCamera = B.Add<CameraPathAnimator>(B.Make("MenuCamera"), "_playFrames", 10);
        var garageCamera = B.Add<CameraPathAnimator>(B.Make("GarageCamera"), "_playFrames", 10);
        var cameraHelper = B.Add<CameraPathHelper>(garageCamera.gameObject, "_cameraPathAnimator", garageCamera);

        // The controller sits on the menu root, and every screen is made as a child of that root.
        var controller = B.Add<ScreenController>(menu);
        var mainMenu = B.Add<CameraTransitionScreen>(B.Make("MainMenuScreen", menu.transform), "_cameraPathAnimator", menuCamera);
        var levelSelect = B.Add<BaseScreen>(B.Make("LevelSelectScreen", menu.transform));
        var vehicleSelect = B.Add<BaseScreen>(B.Make("VehicleSelectScreen", menu.transform));
        var settings = B.Add<SettingsScreen>(B.Make("SettingsScreen", menu.transform), "_screenController", controller);
        var headerObject = B.Make("HeaderScreen", menu.transform);
        // The header's animator sits on its own object; Host's look command lists the Locked,
        // Enabled and DropDown bools of every animator, this one included.
        var header = B.Add<GameHeaderScreen>(headerObject, "_animator", headerObject.AddComponent<Animator>());
        B.Set(controller, "_screens", new ScreenIndexToBaseScreenDictionary
        {
            { ScreenIndex.MainMenu, mainMenu },
            { ScreenIndex.LevelSelect, levelSelect },
            { ScreenIndex.VehicleSelect, vehicleSelect },
            { ScreenIndex.Settings, settings },
            { ScreenIndex.Header, header }
        });

        var main = mainMenu.transform;
        WithButton<LoadCurrentLevel>("Play", main);
        WithButton<ReloadLevelButton>("Replay", main);
        // Both navigator buttons get a screen index and the same controller; WithButton sets their
        // _button after these fields.
        WithButton<ScreenNavigatorButton>("LevelSelect", main, "_screen", ScreenIndex.LevelSelect, "_screenController", controller);
        WithButton<ScreenNavigatorButton>("VehicleSelect", main, "_screen", ScreenIndex.VehicleSelect, "_screenController", controller);
        B.Button("CameraForward", main, cameraHelper.PlayAnimationFromStart);
        B.Button("CameraBackward", main, cameraHelper.PlayAnimationBackwards);
        var theme = B.Button("NightTheme", main);
        // Clicking NightTheme sets the Menu_Theme state group to Night through this component.
        var themeState = B.Add<AudioKineticSwitchState>(theme.gameObject, "_stateGroupName", "Menu_Theme");
        theme.onClick.AddListener(() => themeState.SetState("Night"));
        // The dialog is built active, filled with its text and RateLater button, and only then
        // hidden.
        var dialog = B.Make("RateUsDialog", main);
        B.Text("RateUsText", dialog.transform, "Enjoying the ride? Rate us!");
        B.Button("RateLater", dialog.transform, () => dialog.SetActive(false));
        dialog.SetActive(false);
        var askRating = B.Button("AskRating", main);
        // The click listener is ShowDialog of the RateUsDialog added to AskRating, which holds the
        // dialog as _rateUsDialog.
        askRating.onClick.AddListener(B.Add<RateUsDialog>(askRating.gameObject, "_rateUsDialog", dialog).ShowDialog);

        var top = header.transform;
        // The header is one of the two screens left active at the end, and its Back button
        // navigates through the same controller.
        WithButton<PreviousScreenNavigatorButton>("Back", top, "_screenController", controller);
        // Settings calls Toggle on the settings screen instead of navigating through the
        // controller.
        B.Button("Settings", top, settings.Toggle);
        B.Button("HeaderDown", top, () => header.DropDown(true));
        B.Button("HeaderUp", top, () => header.DropDown(false));
        var widget = B.Make("Lives", top);
        var livesText = B.Text("LivesText", widget.transform);
        var textMesh = livesText.GetComponent<TMP_Text>();
        // LivesText carries the scale helper and two TextMeshScaleUpdateEffect instances, 1.5 for
        // earning and 0.75 for spending; since the two share a type, LivesWidget is given each by
        // reference.
        B.Add<TextMeshProScaleHelper>(livesText.gameObject, "_textMesh", textMesh);
        B.Add<LivesWidget>(widget, "_livesText", livesText, "_extraLivesDelayText", B.Text("LivesTimer", widget.transform),
            "_earnEffect", B.Add<TextMeshScaleUpdateEffect>(livesText.gameObject, "_scale", 1.5f),
            "_spendEffect", B.Add<TextMeshScaleUpdateEffect>(livesText.gameObject, "_scale", 0.75f));

        var levelButtons = new LevelSelectContentProvider.StringGameObjectDictionary();
        var collections = ResourceSingleton<WorldSettings>.Instance.LevelCollections;
        // Category and index are loop positions. With collections of 3 and 2 levels, the buttons
        // get (0, 0) to (0, 2) and then (1, 0) to (1, 1).
        for (var category = 0; category < collections.Count; category++)
        {
            for (var index = 0; index < collections[category].Levels.Count; index++)
            {
                var id = collections[category].Levels[index].UniqueId;
                // The level's UniqueId serves as the button's name, the key in levelButtons and
                // the id given to the provider.
                var button = B.Button(id, levelSelect.transform);
                var lockObject = B.Make(id + "-Lock", button.transform);
                var lockVisuals = B.Add<LockedLevelVisuals>(lockObject, "_animator", lockObject.AddComponent<Animator>());
                var stuntsText = B.Text(id + "-Stunts", button.transform, "0");
                var stunts = B.Add<StuntCountVisuals>(stuntsText.gameObject, "_stuntType", 2, "_textField", stuntsText);
                // Both visuals are listed as the provider's level informations, and a click on the
                // button calls its LoadLevel.
                var provider = B.Add<LevelInformationProvider>(button.gameObject, "_categoryIndex", category, "_levelIndexInCategory", index,
                    "_levelId", id, "_levelInformations", new LevelInformation[] { lockVisuals, stunts });
                button.onClick.AddListener(provider.LoadLevel);
                levelButtons.Add(id, button.gameObject);
            }
        }
        // The content provider gets the dictionary only after every level button exists.
        B.Add<LevelSelectContentProvider>(levelSelect.gameObject, "_levelPrefabs", levelButtons);

        var garage = vehicleSelect.transform;
        var controls = B.Add<VehicleSelectControls>(vehicleSelect.gameObject);
        B.Button("Next", garage, controls.ShowNext);
        B.Button("Previous", garage, controls.ShowPrevious);
        var buy = B.Button("Buy", garage, controls.PurchaseCurrentSkin);
        // The two events toggle the Buy button: shown for a locked item, hidden for an available
        // one.
        B.Set(controls, "_onSelectedLockedItem", Event(() => buy.gameObject.SetActive(true)),
            "_onSelectedAvailableItem", Event(() => buy.gameObject.SetActive(false)));
        var bike = B.Make("Bike", garage);
        // The cost text is a child of the Buy button, so it is active in the hierarchy only while
        // Buy is.
        B.Add<VehicleSelectVisuals>(bike, "_costTextField", B.Text("Cost", buy.transform), "_animator", bike.AddComponent<Animator>());
        B.Add<HoverEffect>(bike, "_speed", 2f, "_waitingTimerRange", new Vector2(1f, 3f), "_amplitude", new Vector3(0f, 0.2f, 0f), "_transform", bike.transform);

        var panel = settings.transform;
        // Music maps to sound index 0 and Sound to 1; each toggle's button, component and animator
        // share one object.
        foreach (var sound in new[] { "Music", "Sound" })
        {
            var toggle = B.Button(sound, panel);
            B.Add<SoundToggleButton>(toggle.gameObject, "_sound", sound == "Music" ? 0 : 1, "_button", toggle, "_buttonAnimator", toggle.gameObject.AddComponent<Animator>());
        }
        WithButton<PrivacyPolicyButton>("Privacy", panel);
        var rateUs = WithButton<RateUsButton>("RateUs", panel);
        // RateUsAnimator is given Enabled as its bool parameter name, one of the flags Host's look
        // command prints.
        B.Add<RateUsAnimator>(rateUs.gameObject, "_showPrompt", true, "_animator", rateUs.gameObject.AddComponent<Animator>(), "_showPromptBoolParam", "Enabled");
        WithButton<MoreGamesButton>("MoreGames", panel);
        B.Add<UrlOpener>(B.Button("Community", panel).gameObject, "_defaultUrl", "https://example.com/community",
            "_overrideForAndroid", true, "_androidUrl", "https://example.com/android-community");

        // Listeners on the singletons' events; as the engine does for a destroyed target, a later
        // menu's prompt takes over from this one once this scene is gone.
        var lockedPrompt = B.Add<ScreenNavigatorPrompt>(B.Make("LockedLevelPrompt", menu.transform), "_screen", ScreenIndex.LevelSelect);
        // The locked level and locked collection events both show the same prompt, and each
        // ignores its event argument.
        LevelManager.Instance.AttemptingToPlayLockedLevelEvent.AddListener(level => ShowIfAlive(lockedPrompt));
        LevelManager.Instance.AttemptingToPlayLockedCollectionEvent.AddListener(collection => ShowIfAlive(lockedPrompt));
        var noLives = B.Make("NoLivesPrompt", menu.transform);
        // Rejecting the no-lives prompt calls ClearPendingLifeLevel on the helper added to the
        // same object.
        var livesPrompt = B.Add<ScreenNavigatorPrompt>(noLives, "_screen", ScreenIndex.MainMenu,
            "_onPromptRejected", Event(B.Add<ClearPendingLifeLevelHelper>(noLives).ClearPendingLifeLevel));
        LivesManager.Instance.NoMoreLivesEvent.AddListener(() => ShowIfAlive(livesPrompt));

        // These three screens are hidden only after their contents are built, while MainMenu and
        // Header stay active.
        levelSelect.gameObject.SetActive(false);
        vehicleSelect.gameObject.SetActive(false);
        settings.gameObject.SetActive(false);
    }

    /// <summary>
    /// The popup prefab at "Default Popup": a background, accept and reject buttons.
    /// </summary>
    public static GameObject MakePopupPrefab()
    {
        // The name matches the key under which Host registers this prefab.
        var popup = EngineHost.MakePrefab("Default Popup");
        var background = B.Button("PopupBackground", popup.transform);
        // The background is also a button and is handed to Popup as _backgroundButton, alongside
        // accept and reject.
        B.Add<Popup>(popup, "_acceptButton", B.Button("PopupAccept", popup.transform),
            "_rejectButton", B.Button("PopupReject", popup.transform), "_backgroundButton", background);
        return popup;
    }

    /// <summary>
    /// A button under parent with a T whose _button is that button, plus the given fields.
    /// </summary>
    private static T WithButton<T>(string name, Transform parent, params object[] fields) where T : Component
    {
        var button = B.Button(name, parent);
        // The given fields are set first and _button after, so a _button passed in fields would be
        // replaced by this button.
        var component = B.Add<T>(button.gameObject, fields);
        B.Set(component, "_button", button);
        return component;
    }

    private static UnityEvent Event(UnityAction call)
    {
        // A new event with one runtime listener, for serialized fields that take a UnityEvent.
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    private static void ShowIfAlive(ScreenNavigatorPrompt prompt)
    {
        // A destroyed prompt compares equal to null under Unity's object equality, so listeners
        // left over from an unloaded menu do nothing.
        if (prompt != null)
        {
            prompt.ShowPrompt();
        }
    }
}
