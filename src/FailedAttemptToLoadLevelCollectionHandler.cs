/*
 * Inspector-assignable UnityEvent that LevelManager raises with a locked collection that blocks a
 * load.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class FailedAttemptToLoadLevelCollectionHandler : UnityEvent<LevelCollection>
{
}
