using UnityEngine;

/// <summary>
/// Displays the stunts from a Level (the one this is affixed to, and of the type indicated) stored in PlayerPrefs in this object's TextField.
/// Assumes this object has a TextField displaying the current stunt count.
/// </summary>
public class StuntCountVisuals : LevelInformation
{
	private enum StuntType {
		Frontflip,
		Backflip,
		All
	}

	[SerializeField]
	private StuntType _stuntType;

	[SerializeField]
	private TextField _textField;

	/// <summary>
	/// Sets the stunt count to the one found in PlayerPrefs, for the Level with the given ID, and of _stuntType.
	/// </summary>
	/// <param name="levelId">Level identifier.</param>
	protected override void UpdateLevelId (string levelId)
	{
		if(_textField == null)
			return;
        _levelId = levelId;
		// Counts are read fresh each time the level id changes; they do not update while the id
		// stays the same.
		LevelStuntCount levelStuntCount = new LevelStuntCount(_levelId);
		switch(_stuntType)
		{
			case StuntType.Frontflip:
				_textField.text = levelStuntCount.Frontflips.ToString();
				break;
			case StuntType.Backflip:
				_textField.text = levelStuntCount.Backflips.ToString();
				break;
			// All, and any unlisted type, shows the total stunt count.
			default:
				_textField.text = levelStuntCount.TotalStunts.ToString();
				break;
		}
	}

}
