/*
 * Drives the phase-3 boss. It slides in to x 1 at half the stage speed, bobs between y 0.17 and
 * 1.17, and fires orbs and shockwaves on timers. The sprite's animation-complete callback picks
 * the next animation (jump, attack or walk). The jump and attack choices reset the timers that
 * Update counts up, so attacks follow the animation cycle. Each laser hit takes 10 from the static
 * health, and at zero an explosion plays whose end clears the stage. On game over, health and
 * timers reset once and the bear slides back to x 2.5.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ControlBear : MonoBehaviour {
	public Transform electricorb;
	public Transform shockwave;
	public Transform mainCamera;
	public GameObject explosion;
	
	public AudioClip acOrb;
	public AudioClip acShockWave;
	public AudioClip exp;
	
	private Vector3 position;
	private tk2dAnimatedSprite anim;
	private tk2dAnimatedSprite explosionAnim;
	
	private float elapsedTime;
	private float orbTimer;
	private float jumpTimer;
	private float shockwaveTimer;
	/// <summary>
	/// Vertical direction: -1 moves down and 1 moves up. It is flipped at the bob limits.
	/// </summary>
	private int dir = -1;
	
	private Transform trans;
	
	/// <summary>
	/// Static, so the bear's health is shared through the class. Starting at 190, it takes 19 laser
	/// hits.
	/// </summary>
	[NonSerialized]
	public static int health;
	
	public void Start () {
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		// Each finished animation calls back here, which keeps the walk, attack and jump cycle
		// going.
		anim.animationCompleteDelegate = delegate { playBearAnim(); };
		
		explosionAnim = (tk2dAnimatedSprite)explosion.GetComponent(typeof(tk2dAnimatedSprite));
		
		jumpTimer = shockwaveTimer = 0;
		// Overrides the line above: shockwaveTimer and orbTimer both start at -15, giving a 15 s
		// grace before the first orb or shockwave; jumpTimer stays 0.
		shockwaveTimer = orbTimer= -15;
		health = 190;
		
		trans = transform;
		Vector3 pos = trans.position;
		pos.x = 2.5f;
		trans.position = pos;
	}
	
	public void Update() {
		if( gVariables.gIsPauseMode ) anim.Pause();
		else if( gVariables.gIsGameOver ) {
			// The reset runs only once, because afterwards health equals 190 and later game-over
			// frames only move the bear.
			if( health != 190 ) {
				health = 190;
				jumpTimer = shockwaveTimer = 0;
				shockwaveTimer = orbTimer = -15;
			}
			
			// Slides right at 1.5 units per second until it reaches 2.5, then is clamped there.
			if( trans.position.x < 2.5f ) {
				Vector3 pos = trans.position;
				pos.x = pos.x + Time.deltaTime*1.5f;
				trans.position = pos;
			}
			else {
				Vector3 pos = trans.position;
				pos.x = 2.5f;
				trans.position = pos;
			}
		}
		else if( gVariables.bossPhase == 3 ) {
			if(anim.Paused) anim.Resume();
			else if( !anim.Playing ) anim.Play("bear walk");
			
			elapsedTime += Time.deltaTime;
			orbTimer += Time.deltaTime;
			jumpTimer += Time.deltaTime;
			shockwaveTimer += Time.deltaTime;
			position = trans.position;
			
			// Advances left at half the stage speed until x is 1 or less.
			if( position.x > 1f ) position.x = position.x - gVariables.gCurSpeed*Time.deltaTime*0.5f;
			
			// A dead bear keeps its x movement but no longer attacks or bobs while the explosion
			// runs.
			if(health <= 0) { trans.position = position; return; }
			
			// The orb fires 0.5 s after an attack animation zeroes orbTimer, and -10 then holds it
			// until the next attack. The else keeps both projectiles off the same frame.
			if( orbTimer > 0.5f ) {
				orbTimer = -10f;
				
				if( gameData.optionSfx == 0 ) audio.PlayOneShot(acOrb);
				Instantiate(electricorb, new Vector3(position.x, position.y-0.2f, position.z-0.03f), trans.rotation );
			}
			else if( shockwaveTimer > 0.7f ) {
				// The shockwave fires 0.7 s after a jump zeroes its timer, and -20 holds it until
				// the next jump.
				shockwaveTimer = -20f;
				
				if( gameData.optionSfx == 0 ) audio.PlayOneShot(acShockWave);
				Instantiate(shockwave, new Vector3(position.x, position.y-0.05f, position.z-0.1f), trans.rotation );
			}
			
			// At 80 health or less (after 11 hits), bob speed doubles from 0.5 to 1 unit per
			// second.
			if( health <= 80 )
				position.y = position.y + dir*Time.deltaTime*1f;
			else
				position.y = position.y + dir*Time.deltaTime*0.5f;
			
			if( position.y < 0.17f ) {
				position.y = 0.17f;
				dir = 1;
			} else if( position.y > 1.17f ) { 
				position.y = 1.17f;
				dir = -1;
			}
			
			// Depth follows height: y 0.17 gives z -1 and y 1.17 gives z 0, so the bear moves back
			// as it rises.
			position.z = -1 * (1-(position.y-0.17f));
			trans.position = position;
		}
		else anim.Stop();
	}
	
	public void playBearAnim() {
		// Jump has priority: after 5 s it resets every timer but the orb's, then attack becomes
		// possible after 2 s.
		if(jumpTimer > 5f && health > 0) {
			anim.Play("bear jump");
						
			elapsedTime = jumpTimer = shockwaveTimer = 0;
			
			StartCoroutine( bearJumped() );
		}
		else if( elapsedTime > 2f && health > 0) {
			anim.Play("bear attack");
			
			elapsedTime = orbTimer = 0;
		}
		else {
			anim.Play("bear walk");
		}
	}
	
	/// <summary>
	/// Unity runs this as a coroutine. The Playing check keeps later hits from restarting the
	/// explosion, and 2 s after it starts the bear is moved to x 2.5.
	/// </summary>
	public IEnumerator OnTriggerEnter (Collider hit) {
		if(gVariables.bossPhase == 3) {
			if(hit.tag == "FX laser") {
				health = health - 10;
				
				if(health <= 0) {
					ControlOverlay.lockOverlay = true;
					
					if( !explosionAnim.Playing ) {
						explosionAnim.Play();
						// When the explosion finishes, removeBear clears the stage.
						explosionAnim.animationCompleteDelegate = delegate { removeBear(); };
	
						if( gameData.optionSfx == 0 ) audio.PlayOneShot(exp);
						
						yield return new WaitForSeconds(2);
						
						Vector3 pos = trans.position;
						pos.x = 2.5f;
						trans.position = pos;
					}
				} else anim.Play("bear dmg");
			}
		}
	}

	public void removeBear() {
		gVariables.clearStage();
	}
	
	/// <summary>
	/// Jump effects: a shockwave sound at 0.5 s, a 0.1 camera bump upward from 0.7 s to 0.73 s,
	/// then three more sounds at 1, 1.5 and 2 s.
	/// </summary>
	public IEnumerator bearJumped() {
		yield return new WaitForSeconds(0.5f);
		
		if( gameData.optionSfx == 0 ) audio.PlayOneShot(acShockWave);
		yield return new WaitForSeconds( 0.2f );
		
		Vector3 camPos = mainCamera.position;
		camPos.y += 0.1f;
		mainCamera.position = camPos;
		
		yield return new WaitForSeconds( 0.03f );
		
		// Subtracts instead of restoring a stored position, so the offset is undone relative to
		// wherever the camera is at that moment.
		camPos = mainCamera.position;
		camPos.y -= 0.1f;
		mainCamera.position = camPos;
		
		yield return new WaitForSeconds( 0.27f);
		if( gameData.optionSfx == 0 ) audio.PlayOneShot(acShockWave);
		
		yield return new WaitForSeconds( 0.5f);
		if( gameData.optionSfx == 0 ) audio.PlayOneShot(acShockWave);
		
		yield return new WaitForSeconds( 0.5f);
		if( gameData.optionSfx == 0 ) audio.PlayOneShot(acShockWave);
	}
}
