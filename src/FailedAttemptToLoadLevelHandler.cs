/*
 * Inspector-assignable UnityEvent that LevelManager raises with a locked level that someone tried
 * to load.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class FailedAttemptToLoadLevelHandler : UnityEvent<LevelData>
{
}
