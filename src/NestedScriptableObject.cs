/*
 * Empty abstract ScriptableObject base that subclasses share as a common type.
 */
using UnityEngine;

public abstract class NestedScriptableObject : ScriptableObject {

}
