/*
 * Keeps this object alive when a new scene loads.
 */
using UnityEngine;

public class DontDestroyObjectBetweenLevels : MonoBehaviour {
	void Awake() {
		DontDestroyOnLoad(transform.gameObject);
	}
}
