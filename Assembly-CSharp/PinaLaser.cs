/*
 * A laser effect that jitters sideways and, when it touches a monster, makes it explode half a
 * second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PinaLaser : MonoBehaviour {
	public Transform enemyDeathTransform;
	
	private float dTime;
	private int dir = 1;
	private Transform trans;
	
	public void Awake() {
		trans = transform;
	}
	
	public void Update () {
		if( gVariables.gIsPauseMode ) return;
		
		dTime += Time.deltaTime;
		// dir flips every 0.1 s. Because the step scales with dTime, the offset grows within each
		// half-cycle.
		if( dTime > 0.1f ) {
			dTime = 0;
			dir *= -1;
		}

		Vector3 pos = trans.position;
		pos.x = pos.x + dir*dTime*0.01f;
		trans.position = pos;
	}
	
	public void OnTriggerEnter (Collider hit) {
		if (hit.tag == "Monsters") {
			if( gVariables.isTutorial )
				if( respawnThings_tutorial.nStageIdx == 14 )
					respawnThings_tutorial.sec_cleared_7 ++;
			
			StartCoroutine( doExp( hit.gameObject ) );
		}
	}
	
	public IEnumerator doExp(GameObject monster) {
    	yield return new WaitForSeconds(0.5f);
		// The monster may be destroyed during the wait, in which case Unity's null check skips it.
		if( monster ) monster.SendMessage("explode");
    }
}
