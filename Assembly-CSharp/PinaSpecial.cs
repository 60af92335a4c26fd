/*
 * A clickable pickup that follows its parent's height. When clicked, it plays Pina's special
 * attack through a sprite found by tag, and that sprite's completion restores the run animation
 * and destroys the pickup.
 */
using UnityEngine;

[System.Serializable]
public class PinaSpecial : MonoBehaviour {
	private tk2dAnimatedSprite anim;
	private RaycastHit hit;
	private Ray ray;
	private GameObject pinaFX;
	private Transform trans;
	
	public void Start () {
		pinaFX = GameObject.FindWithTag("Pinafx");
		anim = (tk2dAnimatedSprite)pinaFX.GetComponent(typeof(tk2dAnimatedSprite));		
		anim.animationCompleteDelegate = delegate { afterSpecial(); };
		trans = transform;
	}
	
	public void Update () 	{
		if( gVariables.gIsPauseMode ) return;
		
		if(gVariables.gIsGameOver) {
			Vector3 pos = trans.position;
			// Once parked at z 7 it stays there, because the else branch only sets y, and the
			// click check below ignores it.
			pos.z = 7;
			trans.position = pos;
		}
		else {
			Vector3 pos = trans.position;
			pos.y = trans.parent.position.y;
			trans.position = pos;
			
			if (trans.position.z != 7 && Input.GetMouseButtonDown(0)) {
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				hit = new RaycastHit();
				// The raycast only hits layer 8.
				int layerMask = 1 << 8;
				if(Physics.Raycast(ray, out hit, 100, layerMask)) {
					if (hit.collider != null && hit.collider.gameObject.tag == "pina special") {
						// Sets the game-over flag for the length of the effect; afterSpecial
						// clears it.
						gVariables.gIsGameOver = true;
						anim.Play();
						gVariables.gPinaAnim.Play("Pina Special");
					}
				}
			}
		} //gameover
	}
	
	public void afterSpecial() {
		gVariables.gIsGameOver = false;
		gVariables.gPinaAnim.Play("Pina Run");
		Destroy(this.gameObject);
	}
	
	public void OnBecameVisible () {
		enabled = true;
	}
	
	public void OnBecameInvisible () {
		enabled = false;
	}
}
