/*
 * One playable level, holding a serialized id, play cost and scene. It also holds a
 * LevelCompletionData that Initialize creates under that id. Locked, Completed, CompleteLevel and
 * Unlock all read that object, so Initialize must run before any of them.
 */
using System;
using UnityEngine;
using VelraVel.Common.Runtime.Data;


[Serializable]
public class LevelData
{
    [SerializeField]
    private string _uniqueId;
    [SerializeField]
    private int _costToPlay;    
    [SerializeField] private SceneField _scene;
    private LevelCompletionData _completionStatus;

    public int BuildIndex
    {
        // The scene converts to its build index, which is used for loading.
        get { return _scene; }
    }

    public int CostToPlay
    {
        get { return _costToPlay; }
    }

    public bool Locked
    {
        get { return _completionStatus.Locked; }
    }

    public bool Completed
    {
        get { return _completionStatus.Completed; }
    }

    public string UniqueId
    {
        get { return _uniqueId; }
    }

    /// <summary>
    /// Each call builds a new status object for the same id, and the default is used only as
    /// LevelCompletionData allows.
    /// </summary>
    public void Initialize(LevelCompletionData.Status defaultState = LevelCompletionData.Status.Locked)
    {
        _completionStatus = new LevelCompletionData(_uniqueId, defaultState);
    }

    public void CompleteLevel()
    {
        // A level can be completed from Locked as well as from Open; only a second completion is
        // ignored.
        if (_completionStatus.Completed)
        {
            return;
        }

        _completionStatus.Update(LevelCompletionData.Status.Completed);
    }

    public void Unlock()
    {
        // Unlock never moves a completed level back to Open.
        if (_completionStatus.Locked)
        {
            _completionStatus.Update(LevelCompletionData.Status.Open);
        }
    }
}
