/*
 * Holds the inspector references for a level list: a spacing prefab, the content RectTransform and
 * an ordered name-to-prefab dictionary.
 */
using System;
using Rotorz.Extras.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectContentProvider : MonoBehaviour {
	
	[SerializeField]
	private GameObject _spacingPrefab;

	[SerializeField]
	private StringGameObjectDictionary _levelPrefabs;

	[SerializeField]
	private RectTransform _content;

	private int _index;
	private int _indexInCategory;
	private int _categoryIndex;

	public StringGameObjectDictionary LevelPrefabs {
		get { return _levelPrefabs; }
		set { _levelPrefabs = value; }
	}

	/// <summary>
	/// This sealed subclass gives the generic ordered dictionary a concrete type that Unity can
	/// serialize.
	/// </summary>
	[Serializable]
	public sealed class StringGameObjectDictionary : OrderedDictionary<String, GameObject> {
	}
}
