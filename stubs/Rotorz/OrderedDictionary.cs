// Stand-in for Rotorz's ordered dictionary collections: a small working replacement, written from
// its callers, on top of .NET's own insertion-ordered dictionary.
using System;

namespace Rotorz.Extras.Collections
{
    /// <summary>
    /// A dictionary that enumerates its entries in insertion order. Settings data fill it as a
    /// JSON object.
    /// </summary>
    [Serializable]
    public class OrderedDictionary<TKey, TValue> : System.Collections.Generic.OrderedDictionary<TKey, TValue>
    {
    }

    /// <summary>
    /// Marks a concrete dictionary type for the editor's entry list.
    /// </summary>
    public class EditableEntry<T>
    {
    }

    /// <summary>
    /// Names the EditableEntry type that edits the marked dictionary.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EditableEntryAttribute : Attribute
    {
        /// <summary>
        /// Names the entry type (read by the editor only).
        /// </summary>
        public EditableEntryAttribute(Type entryType)
        {
        }
    }
}
