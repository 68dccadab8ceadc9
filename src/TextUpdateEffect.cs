/*
 * Abstract component base for effects that receive new text through UpdateText.
 */
using UnityEngine;

public abstract class TextUpdateEffect : MonoBehaviour {

	public abstract void UpdateText(string text);
}
