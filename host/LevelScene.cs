/*
 * Builds a level scene in code. LevelScene.Build makes the ground, camera, checkpoints, level
 * controller, bike rig and screens, then the boosters, conveyor, slow-motion zone, tutorial zones,
 * a resettable crate and the objects that follow the bike or camera. An object is made before any
 * component that references it, so creation order follows the references: the checkpoints and
 * camera come before the bike, and the bike comes before the camera's target and the level
 * controller's fields. Object names matter beyond this file, since Host finds objects by name for
 * its click, enter, exit, touch and look commands. The rider prefab sits in a static field and
 * every build shares it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RootMotion.FinalIK;
using UnityEngine;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;
using static Build;

/// <summary>
/// The one level layout that every level's build index loads: the level's screens, the bike and
/// its rider, checkpoints, boosters, a conveyor, a slow-motion zone, the tutorial, a resettable
/// crate, and the camera with the scenery that follows the bike.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Built on the first MakeBike call and kept for every later level build; each build
    /// instantiates its own copy under its Character object.
    /// </summary>
    private static GameObject _riderPrefab;

    /// <summary>
    /// Creates the level's objects with the values and listeners a scene file would hold.
    /// </summary>
    public static void Build()
    {
        // The ground spans 400 units along x, from -200 to 200, so every zone placed below, out to
        // the finish at x 60, lies within its x range.
        Make("Ground").AddComponent<BoxCollider>().size = new Vector3(400, 1, 10);
        // Make tags it MainCamera; the Camera component itself is added only when the follow
        // fields are set further down.
        var cameraObject = Make("MainCamera", null, "MainCamera");
        cameraObject.transform.position = new Vector3(0, 3, -10);
        var camera = cameraObject.AddComponent<CameraFollow>();
        // The checkpoints and the camera exist before the bike because MakeBike hands both to the
        // SpawnController.
        var checkpoints = MakeCheckpoints();
        var ui = Make("LevelUI");
        var level = ui.AddComponent<LevelController>();
        var bike = MakeBike(camera, checkpoints);
        var body = bike.Body;
        // Set only now, because the target is the body that MakeBike creates. The offset (0, 2,
        // -10) equals the camera's start (0, 3, -10) minus the body's start (0, 1, 0).
        Set(camera, "_target", body.transform, "_targetOffset", new Vector3(0, 2, -10), "_followSpeed", 5, "_camera", cameraObject.AddComponent<Camera>());

        // Only InGame starts active; Screen sets each object's active state before it adds the
        // screen component.
        var inGame = Screen<BaseScreen>("InGame", ui, true);
        var pause = Screen<BaseScreen>("PauseMenu", ui, false);
        var crashed = Screen<BaseScreen>("Crashed", ui, false);
        var gameOver = Screen<BaseScreen>("GameOver", ui, false);
        var skip = Screen<SkipLevelScreen>("SkipLevel", ui, false);
        var stats = Screen<BaseScreen>("Stats", ui, false);
        // The timer starts paused, and its text is a child of the Stats screen, not of the timer's
        // own object.
        var timer = Add<Timer>(Make("Timer", ui.transform), "_startPaused", true, "_text", Text("Time", stats.transform));
        var sequence = Add<GameOverSequence>(gameOver.gameObject, "_currentTimeText", Text("CurrentTime", gameOver.transform),
            "_bestTimeText", Text("BestTime", gameOver.transform), "_rewardText", Text("Reward", gameOver.transform));
        // The product is created in memory rather than loaded, and it is the only entry in the
        // skip screen's collection products.
        var product = ScriptableObject.CreateInstance<UnlockLevelCollectionProductData>();
        Set(product, "_levelCollectionId", "collection-2", "_name", "Collection 2", "_description", "Unlocks every level of collection 2");
        Set(skip, "_titleField", Text("SkipTitle", skip.transform, "Skip level"),
            "_descriptionField", Text("SkipDescription", skip.transform, "Unlock the next level for [COST] coins"),
            "_unlockButton", Button("Unlock", skip.transform), "_unlockCollectionProducts", new[] { product });
        // The pause buttons call the level controller directly as runtime listeners, while Menu
        // gets a LoadMainMenu component that holds its button.
        Button("Restart", pause.transform, level.RestartLevel);
        Button("Checkpoint", pause.transform, level.RestartLastCheckpoint);
        Button("Skip", pause.transform, level.SkipLevel);
        ButtonWith<LoadMainMenu>("Menu", pause.transform);
        ButtonWith<LoadCurrentLevel>("Next", gameOver.transform);
        ButtonWith<ReloadLevelButton>("Replay", gameOver.transform);
        // Five screens are keyed by index. Stats is not among them and reaches the controller only
        // through _statScreen, while SkipLevel is both keyed here and passed as _skipLevelScreen.
        var screens = new ScreenIndexToBaseScreenDictionary
        {
            { ScreenIndex.InGame, inGame }, { ScreenIndex.PauseMenu, pause }, { ScreenIndex.Crashed, crashed },
            { ScreenIndex.GameOver, gameOver }, { ScreenIndex.SkipLevel, skip }
        };
        // The SpawnController is fetched from the bike's root object, where MakeBike added it
        // last.
        Set(level, "_screens", screens, "_bikeController", bike, "_spawnController", bike.GetComponent<SpawnController>(), "_checkpointManager", checkpoints,
            "_statScreen", stats, "_skipLevelScreen", skip, "_timer", timer, "_gameOverSequence", sequence);

        // BoostRamp sits at x 10, inside the slow-motion zone's span. It pushes with (8, 6) in
        // world space as a velocity change under the Any contact condition.
        var directional = Add<DirectionalBoost>(Zone("BoostRamp", new Vector3(10, 1, 0), "Booster", Vector3.one).gameObject,
            "ContactCondition", MotorcycleContactPointCondition.Any, "_space", Space.World, "_force", new Vector2(8, 6), "_forceMode", ForceMode.VelocityChange);
        // Zone added the TriggerZone to this same object, so GetComponent finds it and wires its
        // enter event to Boost.
        directional.GetComponent<TriggerZone>().OnTriggerEntered.AddListener(directional.Boost);
        // SpeedBoost is wired the same way, with ContactCondition None and a multiplier of 1.
        var multiplier = Add<VelocityMultiplierBoost>(Zone("SpeedBoost", new Vector3(15, 1, 0), "Booster", Vector3.one).gameObject,
            "ContactCondition", MotorcycleContactPointCondition.None, "_forceMode", ForceMode.VelocityChange, "_velocityMultiplier", 1);
        multiplier.GetComponent<TriggerZone>().OnTriggerEntered.AddListener(multiplier.Boost);

        var conveyor = Make("Conveyor");
        conveyor.transform.position = new Vector3(30, 0.5f, 0);
        // The size goes through the collider's serialized field, as a scene file would hold it.
        // Centred at x 30 with width 6, the box covers x 27 to 33, under the crate at x 32.
        Add<BoxCollider>(conveyor, "_size", new Vector3(6, 0.5f, 2));
        Add<Renderer>(conveyor, "_materials", new[] { Resources.Load<Material>("Materials/Conveyor") });
        // The conveyor is given only the bike's body, with a force of 5 along x.
        Add<ConveyorController>(conveyor, "_motorcycleRigidbody", body, "_force", new Vector3(5, 0, 0));

        // The zone spans the start: it slows time only for a body inside it moving along its direction.
        var slowZone = Make("SlowZone");
        // Centred at x 2 with width 20, the box spans x -8 to 12. The bike's start at x 0, the
        // throttle tutorial zone at x 5 and the boost ramp at x 10 all lie inside it.
        slowZone.transform.position = new Vector3(2, 1, 0);
        // The box collider is added first, inside the argument list, and handed to SlowMotion as
        // _collider.
        Add<SlowMotion>(slowZone, "_collider", Add<BoxCollider>(slowZone, "_size", new Vector3(20, 10, 10)),
            "_direction", Vector3.right, "_directionTolerance", 45, "_slowDown", 0.2f);

        // The tutorial's pulses and lean panels go under the InGame screen, so they are active in
        // the hierarchy only while that screen's object is.
        MakeTutorial(inGame.transform, bike);

        var crate = Make("Crate");
        crate.transform.position = new Vector3(32, 1.5f, 0);
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<BoxCollider>();
        // The crate gets its Rigidbody and collider before its ResetableGameobject is created
        // inline as the register's single entry.
        Add<ResetableGameobjectRegister>(Make("Resetables"), "_resetableGameobjects", new List<ResetableGameobject> { crate.AddComponent<ResetableGameobject>() });

        // Backdrop, Shadow and Dust are root objects. The first two follow the bike body; Dust
        // follows the back wheel by position.
        Add<SmoothFollow>(Make("Backdrop"), "_target", body.transform, "_distance", 40, "_height", 5, "_heightDamping", 1, "_rotationDamping", 1);
        Add<TransformFollow>(Make("Shadow"), "_target", body.transform);
        Add<RigiFollow>(Make("Dust"), "_followType", FollowType.Position, "_target", bike.BackWheel.transform);
        // Sky is made as a child of the camera so its local position (0, 20, 50) sets its offset,
        // and the camera is also passed as its _offsetTarget.
        var sky = Make("Sky", cameraObject.transform);
        sky.transform.localPosition = new Vector3(0, 20, 50);
        Add<UnparentAndKeepOffset>(sky, "_offsetTarget", cameraObject.transform);
        // Horizon stays a child of Sky, with its y axis locked.
        Add<LockAxis>(Make("Horizon", sky.transform), "_lockYAxis", true);
    }

    /// <summary>
    /// The bike rig, under a track object off the world origin: controller, spawn, sound, stunts and
    /// skeleton on the root; body, wheels, hips with their two poses, and the rider placed from its
    /// prefab.
    /// </summary>
    private static BikeController MakeBike(CameraFollow camera, CheckpointManager checkpoints)
    {
        // The track lifts the rig to y 1. Make parents without keeping world position, so the root
        // and body, both at local zero, start at world (0, 1, 0).
        var track = Make("Track");
        track.transform.position = new Vector3(0, 1, 0);
        var root = Make("TrialsBike", track.transform);
        var body = Make("TrialsBike_Body", root.transform);
        // A 2 by 1 box whose long side runs along x, between the wheels at x -0.8 and 0.8.
        body.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.5f);
        // The three hip points are children of the body, so they move and turn with it. HipsBack
        // sits lower and behind Hips at (0, 0.8), and HipsFront sits higher and ahead of it.
        var hips = Place(Make("Hips", body.transform), 0, 0.8f);
        var hipsBack = Place(Make("HipsBack", body.transform), -0.3f, 0.7f);
        var hipsFront = Place(Make("HipsFront", body.transform), 0.3f, 0.9f);
        // The wheels are children of the root, not of the body; each sits 0.8 to the side and 0.5
        // below.
        var rear = Place(Make("RearWheel", root.transform), -0.8f, -0.5f);
        var front = Place(Make("FrontWheel", root.transform), 0.8f, -0.5f);
        // Arguments are evaluated left to right before Add runs, so both wheels' colliders and
        // rigidbodies and the body's Rigidbody exist before BikeController is added.
        var bike = Add<BikeController>(root, "_hips", hips, "_hipsBackPosition", hipsBack, "_hipsFrontPosition", hipsFront,
            "_backWheel", Wheel(rear), "_frontWheel", Wheel(front), "_body", body.AddComponent<Rigidbody>());
        foreach (var wheel in new[] { rear, front })
        {
            // Each wheel gets its own handler pointing at the same controller method. _isRearWheel
            // tells the two detectors apart and is true only for the rear Transform.
            var handler = new WheelContactChangedHandler();
            handler.AddListener(bike.HandleOnWheelContactChanged);
            Add<CollisionDetector>(wheel.gameObject, "_isRearWheel", wheel == rear, "_onWheelContactChanged", handler);
        }
        if (_riderPrefab == null)
        {
            _riderPrefab = MakeRider();
        }
        var characterObject = Make("Character", body.transform);
        // The field receives a copy instantiated under Character, not the cached prefab itself;
        // the three hip weights reuse the hip points made above.
        var character = Add<BikeCharacterController>(characterObject, "_characterPrefab", UnityEngine.Object.Instantiate(_riderPrefab, characterObject.transform),
            "_activeHipPositionWeight", hips, "_forwardHipPositionWeight", hipsFront, "_backwardHipPositionWeight", hipsBack, "_bikeController", bike);
        // RPM runs from 1000 to 8000 along an ease-in-out curve from (0, 0) to (1, 1); the state
        // events and the RPM value name are plain strings.
        var sound = Add<EngineSoundEffects>(root, "_accelerationDuration", 2, "_decelerationMultiplier", 1, "_brakeDecelerationMultiplier", 2,
            "_minMaxRpm", new Vector2(1000, 8000), "_rpmFromAccelerationTimePercentage", AnimationCurve.EaseInOut(0, 0, 1, 1),
            "_idleStateEvent", "Engine_Idle", "_runningStateEvent", "Engine_Running", "_stopStateEvent", "Engine_Stop", "_rpmValueName", "RPM", "_bikeController", bike);
        Add<StuntCounter>(root, "_bikeController", bike);
        // Four transforms, in this order: body, rear wheel, front wheel, hips.
        var skeleton = Add<Skeleton>(root, "_transforms", new List<Skeleton.TransfromData>
        {
            new Skeleton.TransfromData(body.transform), new Skeleton.TransfromData(rear), new Skeleton.TransfromData(front), new Skeleton.TransfromData(hips)
        });
        // Added last because it needs the character, sound and skeleton made above.
        Add<SpawnController>(root, "_bikeController", bike, "_bikeCharacterController", character, "_engineSoundEffects", sound,
            "_camera", camera, "_checkpointManager", checkpoints, "_bikeSkeleton", skeleton);
        return bike;
    }

    /// <summary>
    /// A wheel's collider and rigidbody; its contact detector is wired once the controller exists.
    /// </summary>
    private static Rigidbody Wheel(Transform wheel)
    {
        // Only the Rigidbody is returned; the collider stays on the wheel object, where Host's
        // contact commands find it by the wheel's name.
        wheel.gameObject.AddComponent<SphereCollider>();
        return wheel.gameObject.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// The rider prefab: a trigger body that reports hits, a ragdoll, and the two lean poses.
    /// </summary>
    private static GameObject MakeRider()
    {
        var rider = EngineHost.MakePrefab("Rider");
        var riderBody = Make("RiderBody", rider.transform);
        // The lean poses sit to either side of centre, back at local (-0.2, 0.9) and forward at
        // (0.2, 1.1).
        var leanBack = Place(Make("RiderLeanBack", rider.transform), -0.2f, 0.9f);
        var leanForward = Place(Make("RiderLeanForward", rider.transform), 0.2f, 1.1f);
        riderBody.AddComponent<BoxCollider>();
        // The rider body's Rigidbody is kinematic, and BodyTrigger sits on the same object as its
        // collider.
        Add<Rigidbody>(riderBody, "_isKinematic", true);
        riderBody.AddComponent<BodyTrigger>();
        rider.AddComponent<RagdollUtility>();
        Add<BikerPositionAnimations>(rider, "_rider", riderBody.transform, "_leanBackPose", leanBack, "_leanForwardPose", leanForward);
        return rider;
    }

    /// <summary>
    /// Three groups: one checkpoint, two side-by-side checkpoints with respawn targets, the finish.
    /// </summary>
    private static CheckpointManager MakeCheckpoints()
    {
        // The group type is non-public and nested in CheckpointManager, so it is found by
        // reflection, and its instances come from a constructor call that allows non-public
        // access.
        var groupType = typeof(CheckpointManager).GetNestedType("CheckpointTriggers", BindingFlags.NonPublic);
        // Group sizes are 1, 2 and 1. The finish is a zone tagged Finish with no Checkpoint
        // component, and it is 10 tall against 4 for the checkpoints.
        var zones = new[]
        {
            new[] { Checkpoint("Checkpoint1", new Vector3(20, 1, 0), null) },
            new[] { Checkpoint("CheckpointUpper", new Vector3(40, 6, 0), "UpperSpawn"), Checkpoint("CheckpointLower", new Vector3(40, -2, 0), "LowerSpawn") },
            new[] { Zone("Finish", new Vector3(60, 1, 0), "Finish", new Vector3(1, 10, 10)) }
        };
        // Array.CreateInstance makes the array's element type the nested type itself rather than
        // object.
        var groups = Array.CreateInstance(groupType, zones.Length);
        for (var i = 0; i < zones.Length; i++)
        {
            var group = Activator.CreateInstance(groupType, true);
            Set(group, "_triggerZones", zones[i]);
            groups.SetValue(group, i);
        }
        return Add<CheckpointManager>(Make("Checkpoints"), "_checkpoints", groups);
    }

    private static TriggerZone Checkpoint(string name, Vector3 position, string targetName)
    {
        var zone = Zone(name, position, "Checkpoint", new Vector3(1, 4, 10));
        // A target is made only when a name is given, at local (1, 0.5): CheckpointUpper's lands
        // at world (41, 6.5) and CheckpointLower's at (41, -1.5), while Checkpoint1 gets null.
        var target = targetName == null ? null : Place(Make(targetName, zone.transform), 1, 0.5f);
        Add<Checkpoint>(zone.gameObject, "_target", target);
        return zone;
    }

    /// <summary>
    /// The tutorial with its four button pulses and two lean panels, and the zones that drive it.
    /// </summary>
    private static void MakeTutorial(Transform screen, BikeController bike)
    {
        // The panels and pulses sit under the given screen, while the controller's own object is a
        // root.
        var leanForward = Make("LeanForwardPanel", screen);
        var leanBack = Make("LeanBackPanel", screen);
        var tutorial = Add<TutorialController>(Make("Tutorial"), "_forwardTiltButtonPulse", Make("LeanForwardPulse", screen).AddComponent<Pulse>(),
            "_backwardTiltButtonPulse", Make("LeanBackPulse", screen).AddComponent<Pulse>(), "_throttleButtonPulse", Make("ThrottlePulse", screen).AddComponent<Pulse>(),
            "_brakeButtonPulse", Make("BrakePulse", screen).AddComponent<Pulse>(), "_leanForwardPanelAnimator", leanForward.AddComponent<Animator>(),
            "_leanBackwardPanelAnimator", leanBack.AddComponent<Animator>(), "_leanForwardPanel", leanForward, "_leanBackwardPanel", leanBack, "_bikeController", bike);
        // Three untagged one-unit zones at x 5, 25 and 28 call the tutorial on enter and ignore
        // the sender and other arguments. Lean back is forced from x 25 and released at x 28.
        Zone("TutorialThrottle", new Vector3(5, 1, 0), null, Vector3.one).OnTriggerEntered.AddListener((sender, other) => tutorial.WaitFor("WaitForThrottle"));
        Zone("TutorialLeanBack", new Vector3(25, 1, 0), null, Vector3.one).OnTriggerEntered.AddListener((sender, other) => tutorial.ForceLeanBackInput());
        Zone("TutorialLeanBackEnd", new Vector3(28, 1, 0), null, Vector3.one).OnTriggerEntered.AddListener((sender, other) => tutorial.RemoveForceLeanBackInput());
    }

    private static TriggerZone Zone(string name, Vector3 position, string tag, Vector3 size)
    {
        // A null tag leaves the object's default tag, because Make skips it.
        var zone = Make(name, null, tag);
        zone.transform.position = position;
        Add<BoxCollider>(zone, "_size", size);
        // TriggerZone is added after the collider and is what callers get back.
        return zone.AddComponent<TriggerZone>();
    }

    private static T Screen<T>(string name, GameObject ui, bool shown) where T : BaseScreen
    {
        var screen = Make(name, ui.transform);
        screen.SetActive(shown);
        return screen.AddComponent<T>();
    }

    private static void ButtonWith<T>(string name, Transform parent) where T : Component
    {
        var button = Button(name, parent);
        // The component is added after the button exists, and its _button points to the button on
        // the same object.
        Add<T>(button.gameObject, "_button", button);
    }

    private static Transform Place(GameObject gameObject, float x, float y)
    {
        // z is always 0 in local space.
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject.transform;
    }
}
