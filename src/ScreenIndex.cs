using Rotorz.Extras.Collections;
using VelraVel.Common.Runtime.Gui;

/// <summary>
/// For idenitification purposes only.
/// </summary>
public sealed class ScreenIndexToBaseScreenDictionaryEditable : EditableEntry<ScreenIndexToBaseScreenDictionary> {}

/// <summary>
/// A dictionary of ScreenIndex-BaseScreen pairs, where the 'key' represents a human readable index of a screen,
/// and the 'value' references the screen unique game object.
/// The index is used to navigate screens (mainly via UI from a ScreenNavigatorButton, or a Popup),
/// using a ScreenController.
/// </summary>
[System.Serializable]
[EditableEntry(typeof(ScreenIndexToBaseScreenDictionaryEditable))]
public sealed class ScreenIndexToBaseScreenDictionary : OrderedDictionary<ScreenIndex, BaseScreen> {}
