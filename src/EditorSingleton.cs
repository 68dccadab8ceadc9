/*
 * Returns a lazily found instance of T, the first scene object of that type, searching again
 * whenever the cached one is null or destroyed.
 */
using UnityEngine;

public class EditorSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T Instance {
		get {
			if (_instance != null) {
				return _instance;
			}
			_instance = FindObjectOfType<T>();
			return _instance;
		}
	}
}
