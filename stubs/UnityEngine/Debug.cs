// Stand-in for the Unity engine's log, application services, gizmos and analytics service: plain;
// each writes what it would do as one line on standard output, and shows or sends nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The log: one line per message on standard output.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Logs a message.
        /// </summary>
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Logs a message about an object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        /// <summary>
        /// Logs a formatted message.
        /// </summary>
        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        public static void LogError(object message)
        {
            Log("Error: " + message);
        }
    }

    /// <summary>
    /// The platforms a player runs on, those the game tells apart.
    /// </summary>
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The platform it runs on: the host runs as a Linux player.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// Would open the address in a browser; logs it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application: open URL " + url);
        }

        /// <summary>
        /// Quits: every object is destroyed (OnDisable, OnDestroy) and PlayerPrefs are saved.
        /// </summary>
        public static void Quit()
        {
            Engine.DestroyAll();
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Editor drawing aids; nothing is drawn.
    /// </summary>
    public static class Gizmos
    {
        /// <summary>
        /// Colour of later gizmos.
        /// </summary>
        public static Color color { get; set; }

        /// <summary>
        /// Would draw a box.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// The result of sending an event.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>
    /// The analytics service: events are logged, not sent.
    /// </summary>
    public static class Analytics
    {
        /// <summary>
        /// Logs a custom event by name.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
