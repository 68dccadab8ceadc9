/*
 * Empty abstract base for ScriptableObject types; it adds no members of its own.
 */
using UnityEngine;

public abstract class VisibleScriptableObject : ScriptableObject
{
}
