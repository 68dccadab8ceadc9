/*
 * Declares a serializable, ordered string-to-string dictionary together with the editable-entry
 * type registered for it.
 */
using System;
using Rotorz.Extras.Collections;

public sealed class StringStringDictionaryEditable : EditableEntry<StringStringDictionary> { }

[Serializable]
[EditableEntry(typeof(StringStringDictionaryEditable))]
public sealed class StringStringDictionary : OrderedDictionary<string, string> { }
