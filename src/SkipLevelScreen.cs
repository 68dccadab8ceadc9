using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelraVel.Common.Runtime.Gui;
using VelraVel.Common.Runtime.Utils;

public class SkipLevelScreen : BaseScreen
{
	[SerializeField]
	private TextField _titleField;

	[SerializeField]
	private TextField _descriptionField;
		
	[SerializeField]
	private Button _unlockButton;

	[SerializeField]
	private UnlockLevelCollectionProductData[] _unlockCollectionProducts;

	private int _unlockCost;
	
	private LevelData _nextLevel;

	private LevelCollection _nextLevelCollection;
	
	private LevelManager _levelManager;

	private UnlockLevelCollectionProductData _unlockCollectionProduct;
	
	

	/// <summary>
	/// The next level in the collection (since we're skipping the current one).
	/// </summary>
	/// <value>The level.</value>
	public LevelData NextLevel {
		get { return _nextLevel; }
	}

	/// <summary>
	/// Bind to the LevelManger's OnLevelsInitialized event, in order to store
	/// the next level and its collection.
	/// </summary>
	protected override void OnEnable()
	{
		
		// Handles the case where levels finished loading before this screen was enabled.
		_levelManager = SingletonMonoBehaviour<LevelManager>.Instance;
		if(_levelManager.Initialized)
			OnLevelManagerInitialized();
		_levelManager.OnLevelsInitialized += OnLevelManagerInitialized;
		base.OnEnable();
	}
	
	private void OnDisable()
	{
		
		if(_levelManager != null)
			_levelManager.OnLevelsInitialized -= OnLevelManagerInitialized;
	}

	/// <summary>
	/// Returning false tells the base class not to run the show transition.
	/// </summary>
	protected override bool BeginTransitionIn()
	{
		//If next level is locked, show this popup, otherwise, just go to level.
		//Since we don't enter Show, we must return early to avoid entering the coroutine.
		if(!_nextLevel.Locked) {
			_levelManager.LoadLevel(_nextLevel.UniqueId);
			return false;
		}
		return base.BeginTransitionIn();
	}

	private void OnLevelManagerInitialized()
	{
		LevelCollection levelCollection = _levelManager.CurrentLevelCollection;
		// After the last level of a collection, the next level is taken from the next collection.
		if(levelCollection.LastLevel == _levelManager.CurrentLevelData)
			levelCollection = _levelManager.GetNextLevelCollection();
		_nextLevel = levelCollection.GetNextLevel(_levelManager.CurrentLevelData);
		_nextLevelCollection = levelCollection;
		// A locked collection is unlocked by purchase instead of currency; the cost text is then
		// not set.
		if(levelCollection.Locked)
		{
			//If the level has been locked, Display popup to unlock
			_unlockCollectionProduct = GetUnlockNextLevelCollectionProduct(levelCollection);
			if(_unlockCollectionProduct != null)
			{
				_titleField.text = _unlockCollectionProduct.Name;
				_descriptionField.text = _unlockCollectionProduct.Description;
				// Listeners are added each time levels are initialized and never removed here, so
				// repeated calls stack handlers.
				_unlockButton.onClick.AddListener(UnlockLevelCollection);
				_unlockCollectionProduct.OnProductConsumed += OnProductConsumed;
			}
			return;
		}
		//Next level is on same collection as current, so display popup to unlock 
		Dictionary<string, LevelReward> levelAchievements = ResourceSingleton<LevelRewardsSettings>.Instance.LevelAchievements;
		// A level with no reward entry leaves the cost at its last value and adds no unlock
		// handler.
		if(!levelAchievements.ContainsKey(_nextLevel.UniqueId))
			return;
		LevelReward reward = levelAchievements[_nextLevel.UniqueId];
		if(reward != null)
			_unlockCost = reward.DefaultCurrencyEarned;
		else
			_unlockCost = 0;
		if (_descriptionField != null)
			_descriptionField.text = _descriptionField.text.Replace("[COST]", _unlockCost.ToString());
		if(_unlockButton != null)
		{
			_unlockButton.onClick.AddListener(UnlockNextLevel);	
		}
	}

	
	private void UnlockNextLevel()
	{
		if(_nextLevel == null || _nextLevel.Locked == false)
			return;
		// The level unlocks and loads only if the spend succeeds.
		if(SingletonMonoBehaviour<CurrencyManager>.Instance.SpendCurrency(_unlockCost))
		{
			_nextLevelCollection.UnlockLevel(_nextLevel);
			_levelManager.LoadLevel(_nextLevel.UniqueId);
		}
	}

	private UnlockLevelCollectionProductData GetUnlockNextLevelCollectionProduct(LevelCollection levelCollection)
	{
		string currentLevelCollectionId = levelCollection.UniqueId;
		foreach (UnlockLevelCollectionProductData unlockProductLevelCollection in _unlockCollectionProducts)
		{
			// Returns the first product whose collection id matches, or null if none does.
			if(unlockProductLevelCollection.LevelCollectionId.Equals(currentLevelCollectionId))
				return unlockProductLevelCollection;
		}
		return null;
	}

	private void UnlockLevelCollection()
	{
		
		if (_unlockCollectionProduct)
		{
			_unlockCollectionProduct.Purchase();
		}
	}
	

	/// <summary>
	/// Once the purchase is consumed, the skipped-to level is loaded.
	/// </summary>
	private void OnProductConsumed(BaseProductData baseProductData)
	{
		_levelManager.LoadLevel(_nextLevel.UniqueId);
	}
}
