/*
 * Keeps this object alive across scene loads once its Start has run.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	private void Start() {
		DontDestroyOnLoad(gameObject);
	}
}
