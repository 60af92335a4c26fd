using UnityEngine;

public class ControlOrbImage : MonoBehaviour {
	private Vector3 scale;
	
	private Transform trans;
	
	// Use this for initialization
	void Awake () {
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (gVariables.gIsPauseMode) {
			return;
		}
		
		scale = trans.localScale;
		// Shrinks by 3% per frame until x reaches 30 or less, e.g. 40 becomes 38.8. The rate
		// depends on frame rate.
		if (scale.x > 30) trans.localScale = new Vector3(scale.x * 0.97f, scale.y * 0.97f, scale.z);
	}
}
