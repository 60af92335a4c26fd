using UnityEngine;

[System.Serializable]
public class FastScrollingMonster : MonoBehaviour {
	private Transform trans;
	
	private tk2dAnimatedSprite anim;

	public void Awake () {
		trans = transform;
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
	}
	
	public void Update() {
		if( gVariables.gIsPauseMode ) anim.Pause();
		else {
			if( anim.Paused )
				anim.Resume();
			
			Vector3 pos = trans.position;
			// Scrolls at 1.5 times the stage speed, and destroys itself once off screen.
			pos.x = pos.x - gVariables.gCurSpeed * Time.deltaTime*1.5f;
			trans.position = pos;
		}
	}
	
	// Killed by a flame or by purangi: the enemy death effect plays where it was.
	public void explode () {
		gVariables.gEnemyDeathTransform.position = trans.position;
		gVariables.gEnemyDeathAnim.Play();
		Destroy (gameObject);
	}
	
	public void OnBecameInvisible () {
	    Destroy (gameObject);
	}
}
