/*
 * Settings asset that owns a list of realtime objects and drives them. Before the first scene
 * loads, it initialises each one and then hands itself to a private scene singleton whose Update
 * calls UpdateTime on every entry each frame.
 */
using System;
using JetBrains.Annotations;
using VelraVel.Common.Runtime.Attributes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;

[ResourceSingleton("Assets/Resources/Settings")]
public class RealtimeKeeper : ResourceSingleton<RealtimeKeeper>
{
    #region Inspector fields

    [SerializeField] private IRealtime[] _realtimes;

    #endregion

    #region Public properties

    public IRealtime[] Realtimes => _realtimes;

    #endregion

    #region Private non-serialized fields

    [NonSerialized] private long _timeSpentAwayInTicks;

    #endregion

    #region Static methods
    [UsedImplicitly]
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void CreateScriptableManagerEvents()
    {
        Instance.Initialise();
    }

    #endregion

    private void Initialise()
    {
        foreach (var realtime in _realtimes)
        {
            realtime.Initialise();
        }

        // The helper's Update reads Realtimes through this reference, so the reference must be set
        // before the helper's first frame.
        RealTimeKeeperHelper.Instance.RealtimeKeeper = this;
    }

    private class RealTimeKeeperHelper : SingletonMonoBehaviour<RealTimeKeeperHelper>
    {
        public RealtimeKeeper RealtimeKeeper { private get; set; }

        private void Update()
        {
            foreach (var realtime in RealtimeKeeper.Realtimes)
            {
                realtime.UpdateTime();
            }
        }
    }
}
