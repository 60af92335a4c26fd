using UnityEngine;

public class HideGuiTexture : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Only the GUITexture component is disabled; the GameObject stays active.
		guiTexture.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
