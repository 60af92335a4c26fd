/*
 * Drives the vulture boss during boss phase 1. It slides in from x 2.5 toward x 1 at half the
 * scroll speed, bobs between y 0.14 and 1.14, drops tornadoes and alternates fly and attack
 * animations through the animation-complete callback. Laser hits take 10 from a static health of
 * 110. At zero an explosion plays, and its completion calls gVariables.clearStage. On game over
 * the state resets and the vulture drifts back to x 2.5.
 */
using UnityEngine;
using System.Collections;

public class ControlVulture : MonoBehaviour {
	public Transform tornado;
	public GameObject explosion;
	
	private Vector3 position;
	private tk2dAnimatedSprite anim;
	private tk2dAnimatedSprite explosionAnim;
	
	private float elapsedTime = 0;
	private float tornadoTime = 0;
	
	private Transform trans;
	private int dir = -1;
	
	[System.NonSerialized]
	public static int health = 0;
	
	public AudioClip acTornado;
	public AudioClip exp;
	
	
	// Use this for initialization
	void Start () {
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		anim.animationCompleteDelegate = delegate { playVultureAnim(); };
		explosionAnim = (tk2dAnimatedSprite)explosion.GetComponent(typeof(tk2dAnimatedSprite));
		elapsedTime = tornadoTime = 0;
		health = 110;
		
		trans = transform;
		trans.position = new Vector3(2.5f, trans.position.y, trans.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (gVariables.gIsPauseMode) {
			anim.Pause();
		} else if (gVariables.gIsGameOver) {
			// Resets only once per game over, since health then stays 110.
			if (health != 110) {
				health = 110;
				elapsedTime = 0;
				tornadoTime = 0;
			}
			if (trans.position.x < 2.5f) trans.position = new Vector3(trans.position.x + Time.deltaTime * 1.5f, trans.position.y, trans.position.z);
			else trans.position = new Vector3(2.5f, trans.position.y, trans.position.z);
		} else {
			if (gVariables.bossPhase != 1) {
				anim.Stop();
				return;
			}
			
			if (anim.Paused) anim.Resume();
			else if (!anim.Playing) anim.Play("Vulture fly");
			
			elapsedTime+= Time.deltaTime;
			tornadoTime+= Time.deltaTime;
			
			position = trans.position;
			if (position.x >1) position.x = position.x - gVariables.gCurSpeed  * Time.deltaTime * 0.5f;
			
			// A dead vulture still drifts left, but no longer bobs or spawns tornadoes.
			if (health <= 0) { trans.position = position; return; }
			
			if (tornadoTime > 0.5f) {
				// Setting -10 blocks further tornadoes until playVultureAnim zeroes the timer at
				// the next attack, giving one tornado 0.5 s after each attack starts.
				tornadoTime = -10;
				if (gameData.optionSfx == 0) audio.PlayOneShot(acTornado);
				Instantiate(tornado, position, trans.rotation);
			}
			
			// At 50 health or below the vertical speed doubles.
			if (health <= 50) position.y = position.y + dir * Time.deltaTime * 1f;
			else position.y = position.y + dir * Time.deltaTime * 0.5f;
			
			if (position.y < 0.14f) {
				position.y = 0.14f;
				dir = 1;
			} else if (position.y > 1.14f) {
				position.y = 1.14f;
				dir = -1;
			}
			
			// Maps y to depth: y 0.14 gives z -1, y 1.14 gives z 0.
			position.z = (-1) * (1 - (position.y - 0.14f));
			trans.position = position;
		}
	}
	
	public void playVultureAnim() {
		// Attacks only after more than 2 s since the last one and while alive; zeroing tornadoTime
		// re-arms the tornado spawn.
		if (elapsedTime > 2f && health > 0) {
			anim.Play("Vulture attack");
			elapsedTime = 0;
			tornadoTime = 0;
		}
		else anim.Play("Vulture fly");
	}
	
	IEnumerator OnTriggerEnter (Collider hit) {
		if (gVariables.bossPhase != 1) yield break;
		
		if (hit.tag == "FX laser") {
			health = health - 10;
			if (health <= 0) {
				ControlOverlay.lockOverlay = true;
				// Further hits during the explosion do not restart it.
				if (!explosionAnim.Playing) {
					explosionAnim.Play();
					explosionAnim.animationCompleteDelegate = delegate { removeVulture(); };
					if (gameData.optionSfx == 0) audio.PlayOneShot(exp);
					// After 2 s the vulture is moved back to x 2.5.
					yield return new WaitForSeconds(2);
					trans.position = new Vector3(2.5f, trans.position.y, trans.position.z);
				}
			} else anim.Play("Vulture dmg");
		} 
	}
	public void removeVulture() {
		gVariables.clearStage();
	}
}
