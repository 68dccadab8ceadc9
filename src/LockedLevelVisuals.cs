/*
 * Drives a lock animator bool from the level data for the assigned level id, once the LevelManager
 * singleton has its levels. UpdateLevelId relies on OnEnable having already fetched the manager.
 * If levels are not ready yet, the id is kept and applied when OnLevelsInitialized fires.
 * Collection unlocks can later clear the bool.
 */
using UnityEngine;
using VelraVel.Common.Runtime.Utils;

/// <summary>
/// Handles the lock / unlock state of the gameObject that is affixed to (i.e. of the button).
/// </summary>
public class LockedLevelVisuals : LevelInformation
{
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private string _lockedAnimtorParam = "Locked";
	
	private LevelData _levelData ;
	private LevelManager _levelManager;

	private void OnEnable ()
	{
		_levelManager = SingletonMonoBehaviour<LevelManager>.Instance;
		_levelManager.OnLevelsInitialized += OnLevelsInitialized;
		_levelManager.OnLevelCollectionUnlocked += OnLevelCollectionUnlocked;
	}
	
	private void OnDisable() {
		if(_levelManager == null)
			return;
		_levelManager.OnLevelsInitialized -= OnLevelsInitialized;
		_levelManager.OnLevelCollectionUnlocked -= OnLevelCollectionUnlocked;
	}
	protected override void UpdateLevelId(string levelId) {
		_levelId = levelId;
		if(!_levelManager.Initialized)
			return;
		SetLockState();
	}
	
	private void OnLevelsInitialized() {
		if(string.IsNullOrEmpty(_levelId))
			return;
		SetLockState();
	}
	
	private void SetLockState ()
	{
		if(_animator == null || string.IsNullOrEmpty(_lockedAnimtorParam))
			return;
		// An unknown id leaves both the animator and the cached level data untouched.
		if(!_levelManager.Levels.ContainsKey(_levelId)) {
			Debug.Log("No level found with id "+LevelId);
			return;
		}
		_levelData = _levelManager.Levels[_levelId];
		_animator.SetBool(_lockedAnimtorParam, _levelData.Locked);
	}

	/// <summary>
	/// Acts only after SetLockState has cached level data. It clears the locked bool when the
	/// unlocked collection's last unlocked level is this same object.
	/// </summary>
	private void OnLevelCollectionUnlocked(LevelCollection levelCollection) {
		Debug.Log("On level collection unlocked");		
		//If no last level has been defined, this object shouldn't exist
		if(_levelData == null)
			return;
		Debug.Log("On level collection unlocked");		
		if(levelCollection.LastUnlockedLevel == _levelData)
			_animator.SetBool(_lockedAnimtorParam, false);
	}
}
