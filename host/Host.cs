using System;
using System.IO;
using System.Linq;
using System.Text;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: boots the game with the scenes built in code, then turns a player's
/// commands into input, clicks and physics contacts, and returns the log lines each one caused.
/// </summary>
public class Host
{
    private const string Usage = "commands: frames N, hold Throttle|Brake|LeanForward|LeanBack N, press Respawn|Cancel [twice], click NAME, enter A B, exit A B, touch A B N, look";

    private readonly Player _player = ReInput.players.GetPlayer(0);

    /// <summary>
    /// Boots a fresh engine whose PlayerPrefs live in the file at playerPrefsPath.
    /// </summary>
    public Host(string playerPrefsPath, out string bootLog)
    {
        bootLog = Capture(() =>
        {
            EngineHost.Reset(playerPrefsPath);
            var world = ResourceSingleton<WorldSettings>.Instance;
            EngineHost.RegisterScene(world.MainMenu, "MainMenu", MenuScene.Build);
            EngineHost.RegisterScene(world.LoadingScene, "Loading", () => Build.Make("Loading Screen"));
            foreach (var level in world.LevelCollections.SelectMany(collection => collection.Levels))
            {
                EngineHost.RegisterScene(level.BuildIndex, level.UniqueId, LevelScene.Build);
            }
            EngineHost.RegisterPrefab("Default Popup", MenuScene.MakePopupPrefab());
            EngineHost.Boot();
            EngineHost.RunFrames(2);
        });
    }

    public static void Main()
    {
        string bootLog;
        var host = new Host("playerprefs.json", out bootLog);
        Console.Write(bootLog);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
        Console.Write(host.Quit());
    }

    /// <summary>
    /// Runs one command line and returns what it printed.
    /// </summary>
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return Capture(() =>
        {
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            if (!Execute(words))
            {
                Console.WriteLine("cannot read '" + line + "'; " + Usage);
            }
        });
    }

    /// <summary>
    /// Ends the run as the engine does on quit: every object is disabled and destroyed.
    /// </summary>
    public string Quit()
    {
        return Capture(Application.Quit);
    }

    private bool Execute(string[] words)
    {
        int count;
        switch (words[0])
        {
            case "frames":
                if (words.Length != 2 || !int.TryParse(words[1], out count)) return false;
                EngineHost.RunFrames(count);
                return true;
            case "hold":
                if (words.Length != 3 || !int.TryParse(words[2], out count)) return false;
                var actions = new[] { "Throttle", "Brake", "LeanForward", "LeanBack" };
                var index = Array.IndexOf(actions, words[1]);
                if (index < 0) return false;
                var actionId = index < 2 ? 1 : 2;
                _player.SetActionValue(actionId, index % 2 == 0 ? 1f : -1f);
                EngineHost.RunFrames(count);
                _player.SetActionValue(actionId, 0f);
                EngineHost.RunFrames(1);
                return true;
            case "press":
                if (words.Length < 2 || words.Length > 3 || (words.Length == 3 && words[2] != "twice")) return false;
                var pressedId = words[1] == "Respawn" ? 5 : words[1] == "Cancel" ? 8 : 0;
                if (pressedId == 0) return false;
                for (var press = 0; press < words.Length - 1; press++)
                {
                    _player.SetActionValue(pressedId, 1f);
                    EngineHost.RunFrames(1);
                    _player.SetActionValue(pressedId, 0f);
                    EngineHost.RunFrames(1);
                }
                EngineHost.RunFrames(30);
                return true;
            case "click":
                if (words.Length != 2) return false;
                var clicked = GameObject.Find(words[1]);
                var button = clicked == null ? null : clicked.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("no button named " + words[1] + " is shown");
                    return true;
                }
                button.onClick.Invoke();
                EngineHost.RunFrames(30);
                return true;
            case "enter":
            case "exit":
            case "touch":
                var isTouch = words[0] == "touch";
                count = 0;
                if (words.Length != (isTouch ? 4 : 3) || (isTouch && !int.TryParse(words[3], out count))) return false;
                var missing = Missing(words[1], words[2]);
                if (missing != null)
                {
                    Console.WriteLine("no object named " + missing);
                    return true;
                }
                for (var frame = 0; frame < count; frame++)
                {
                    Contact(words[1], words[2], "OnCollisionStay", true);
                    EngineHost.RunFrames(1);
                }
                Contact(words[1], words[2], isTouch ? "OnCollisionExit" : words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", isTouch);
                EngineHost.RunFrames(1);
                return true;
            case "look":
                if (words.Length != 1) return false;
                Look();
                return true;
        }
        return false;
    }

    /// <summary>
    /// The physics reports that the colliders of a and b met: each side gets the message with the
    /// other's collider, or with a collision that holds it. Disabled colliders meet nothing.
    /// </summary>
    private static void Contact(string a, string b, string message, bool asCollision)
    {
        var first = GameObject.Find(a).GetComponent<Collider>();
        var second = GameObject.Find(b).GetComponent<Collider>();
        if (!first.enabled || !second.enabled)
        {
            return;
        }
        first.gameObject.SendMessage(message, asCollision ? new Collision(new ContactPoint(second)) : second);
        second.gameObject.SendMessage(message, asCollision ? new Collision(new ContactPoint(first)) : first);
    }

    /// <summary>
    /// The name of a missing object, or null when both are there.
    /// </summary>
    private static string Missing(string a, string b)
    {
        return GameObject.Find(a) == null ? a : GameObject.Find(b) == null ? b : null;
    }

    /// <summary>
    /// Prints what a player would see: the screens shown with their texts, the animator flags
    /// that drive what shows, the popups shown, and in a level where the bike and camera are and
    /// how fast time runs.
    /// </summary>
    private static void Look()
    {
        foreach (var screen in Object.FindObjectsOfType<BaseScreen>().Where(screen => screen.IsActive))
        {
            Console.WriteLine("screen " + screen.name);
            foreach (var text in screen.GetComponentsInChildren<TMP_Text>().Where(text => text.gameObject.activeInHierarchy))
            {
                Console.WriteLine("  " + text.name + ": " + text.text);
            }
        }
        foreach (var animator in Object.FindObjectsOfType<Animator>())
        {
            var flags = new[] { "Locked", "Enabled", "DropDown" }.Where(animator.GetBool);
            Console.WriteLine("animator " + animator.name + ": " + string.Join(" ", flags));
        }
        foreach (var popup in Object.FindObjectsOfType<Popup>())
        {
            Console.WriteLine("popup " + popup.name);
        }
        var body = GameObject.Find("TrialsBike_Body");
        var camera = GameObject.Find("MainCamera");
        if (body != null && camera != null)
        {
            var bike = body.transform;
            var cameraPosition = camera.transform.position;
            Console.WriteLine(FormattableString.Invariant(
                $"bike {bike.position.x:0.00} {bike.position.y:0.00} turn {bike.eulerAngles.z:0.00}, camera {cameraPosition.x:0.00} {cameraPosition.y:0.00}, timeScale {Time.timeScale:0.00}"));
        }
    }

    private static string Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
