using UnityEngine;

public class ScrollAndDestroy : MonoBehaviour {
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
		
		// Scrolls left at 1.3 times the current game speed and stops while paused.
		trans.position = new Vector3(trans.position.x - gVariables.gCurSpeed * Time.deltaTime * 1.3f, trans.position.y, trans.position.z);
	}
	
	/// <summary>
	/// Runs once no camera renders the object, which in the editor includes the Scene view.
	/// </summary>
	void OnBecameInvisible() {
		Destroy(gameObject);
	}
}
