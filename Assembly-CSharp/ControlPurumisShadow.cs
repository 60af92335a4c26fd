/*
 * Widens or narrows the shadow each frame from the pet's current vertical step, reading it from
 * the tutorial or normal pet script, and stops once the game is over.
 */
using UnityEngine;

[System.Serializable]
public class ControlPurumisShadow : MonoBehaviour {
	private Transform trans;
	
    public virtual void Awake () {
		trans = transform;
	}
	
	public virtual void Update () {
		if (!gVariables.gIsGameOver) {
			if (gVariables.isTutorial) {
				// Example: deltaY 0.05 gives x scale 40-10=30.
				trans.localScale = new Vector3(40 - PetScript_tutorial.deltaY * 200, 50, 1);
			} else {
				trans.localScale = new Vector3(40 - PetScript.deltaY * 200, 50, 1);
			}
		}
	}
}
