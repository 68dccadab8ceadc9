// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): plain; a scene is
// built in code by the builder that the host registered for its build index.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Whether a load replaces the loaded scenes or adds to them.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        internal Scene(int handle, int buildIndex, string name)
        {
            Handle = handle;
            this.buildIndex = buildIndex;
            this.name = name;
        }

        internal int Handle { get; }

        /// <summary>
        /// Its build index (-1 for the empty scene the engine starts with).
        /// </summary>
        public int buildIndex { get; }

        /// <summary>
        /// Its name.
        /// </summary>
        public string name { get; }
    }

    /// <summary>
    /// Loads scenes through the builders registered with EngineHost.RegisterScene.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> Builders = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<(AsyncOperation Operation, int BuildIndex, LoadSceneMode Mode)> Loads = new List<(AsyncOperation, int, LoadSceneMode)>();
        private static Scene _activeScene;
        private static int _buildingHandle;
        private static int _nextHandle;

        static SceneManager()
        {
            Clear();
        }

        /// <summary>
        /// Raised with the old and the new active scene after a Single load.
        /// </summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int CurrentHandle
        {
            get { return _buildingHandle > 0 ? _buildingHandle : _activeScene.Handle; }
        }

        /// <summary>
        /// Starts loading the scene: its progress reaches 0.9 in the next frame, and it is built
        /// (Single: after destroying the loaded scenes' objects but DontDestroyOnLoad ones) in the
        /// first later frame where allowSceneActivation is true. Loads run one after another.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Builders.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " is not registered");
                return null;
            }
            var operation = new AsyncOperation();
            Loads.Add((operation, sceneBuildIndex, mode));
            return operation;
        }

        internal static void Register(int buildIndex, string name, Action build)
        {
            Builders[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static void Clear()
        {
            Builders.Clear();
            Loads.Clear();
            activeSceneChanged = null;
            _buildingHandle = 0;
            _nextHandle = Engine.DontDestroyHandle + 1;
            _activeScene = new Scene(_nextHandle++, -1, string.Empty);
        }

        /// <summary>
        /// Advances the first pending load by one stage.
        /// </summary>
        internal static void Tick()
        {
            if (Loads.Count == 0)
            {
                return;
            }
            var (operation, buildIndex, mode) = Loads[0];
            if (operation.progress < 0.9f)
            {
                operation.progress = 0.9f;
                return;
            }
            if (!operation.allowSceneActivation)
            {
                return;
            }
            Loads.RemoveAt(0);
            LoadNow(buildIndex, mode);
            operation.progress = 1f;
            operation.isDone = true;
        }

        /// <summary>
        /// Builds the scene now; Awake/OnEnable of its objects run once its builder returns.
        /// </summary>
        internal static void LoadNow(int buildIndex, LoadSceneMode mode)
        {
            var builder = Builders[buildIndex];
            var scene = new Scene(_nextHandle++, buildIndex, builder.Key);
            var previous = _activeScene;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in Engine.Objects.Where(g => g.transform.parent == null && g._sceneHandle > Engine.DontDestroyHandle).ToArray())
                {
                    Engine.DestroyNow(root);
                }
                _activeScene = scene;
            }
            Debug.Log("SceneManager: loading scene " + buildIndex + " (" + scene.name + ", " + mode + ")");
            Engine.Deferred(() =>
            {
                _buildingHandle = scene.Handle;
                try
                {
                    builder.Value();
                }
                finally
                {
                    _buildingHandle = 0;
                }
            });
            if (mode == LoadSceneMode.Single && activeSceneChanged != null)
            {
                activeSceneChanged(previous, scene);
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A scene load in progress; yield it to wait for its end.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// 0 when queued, 0.9 when loaded, 1 when done.
        /// </summary>
        public float progress { get; internal set; }

        /// <summary>
        /// Whether the scene is built.
        /// </summary>
        public bool isDone { get; internal set; }

        /// <summary>
        /// False holds the load at 0.9 (true by default).
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
