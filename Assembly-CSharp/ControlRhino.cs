/*
 * Drives the phase-2 boss the same way the bear works: it slides to x 1, bobs between y 0.14 and
 * 1.14, and its animation-complete callback chooses attack or walk. Each attack animation zeroes
 * both mace timers, so Update spawns one mace 0.5 s and a second 0.7 s after the attack starts.
 * Each laser hit takes 10 from the static health of 140, and at zero an explosion runs whose end
 * clears the stage. Game over resets health and timers once and slides the rhino back to x 2.5.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ControlRhino : MonoBehaviour {
	public Transform mace;
	public GameObject explosion;
	
	public AudioClip acMace;
	public AudioClip exp;
	
	private Vector3 position;
	private tk2dAnimatedSprite anim;
	private tk2dAnimatedSprite explosionAnim;
	
	private float elapsedTime;
	private float firstMaceTimer;
	private float secondMaceTimer;
	private int dir = -1;
	
	private Transform trans;

	[NonSerialized]
	public static int health;
	
	public void Start () {
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		anim.animationCompleteDelegate = delegate { playRhinoAnim(); };
		
		explosionAnim = (tk2dAnimatedSprite)explosion.GetComponent(typeof(tk2dAnimatedSprite));
		
		// There is no grace period, so the first mace comes 0.5 s into phase 2.
		elapsedTime = firstMaceTimer = secondMaceTimer = 0;
		health = 140;
		
		trans = transform;
		Vector3 pos = trans.position;
		pos.x = 2.5f;
		trans.position = pos;
	}
	
	public void Update() {
				
		if( gVariables.gIsPauseMode ) anim.Pause();
		else if( gVariables.gIsGameOver ) {
			if( health != 140 ) {
				health = 140;
				elapsedTime = firstMaceTimer = secondMaceTimer = 0;
			}
			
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
		else if( gVariables.bossPhase == 2 ) {
			
			if(anim.Paused) anim.Resume();
			else if( !anim.Playing ) anim.Play("rhino walk");
			
			elapsedTime += Time.deltaTime;
			firstMaceTimer += Time.deltaTime;
			secondMaceTimer += Time.deltaTime;

			position = trans.position;
			if( position.x > 1f ) position.x = position.x - gVariables.gCurSpeed*Time.deltaTime*0.5f;
			
			if(health <= 0) { trans.position = position; return; }
			
			// After firing, -10 parks each timer until playRhinoAnim zeroes it again. The else
			// allows at most one mace per frame.
			if( firstMaceTimer > 0.5f ) {
				firstMaceTimer = -10f;
				
				if( gameData.optionSfx == 0 ) audio.PlayOneShot(acMace);
				Instantiate(mace, position, trans.rotation );
			}
			else if( secondMaceTimer > 0.7f ) {
				secondMaceTimer = -10f;
				
				if( gameData.optionSfx == 0 ) audio.PlayOneShot(acMace);
				Instantiate(mace, position, trans.rotation );
			}
			
			// At 60 health or less (after 8 hits), bobbing speeds up to 1 unit per second.
			if( health <= 60 )
				position.y = position.y + dir*Time.deltaTime*1f;
			else
				position.y = position.y + dir*Time.deltaTime*0.5f;
			
			if( position.y < 0.14f ) {
				position.y = 0.14f;
				dir = 1;
			} else if( position.y > 1.14f ) { 
				position.y = 1.14f;
				dir = -1;
			}
			
			// y 0.14 gives z -1 and y 1.14 gives z 0, so the rhino moves back as it rises.
			position.z = -1 * (1-(position.y-0.14f));
			trans.position = position;
		}
		else anim.Stop();
	}
	
	public void playRhinoAnim() {
		// An attack needs more than 2 s since the last one and a living rhino; otherwise the walk
		// animation loops.
		if( elapsedTime > 2f && health > 0) {
			anim.Play("rhino attack");
			
			elapsedTime = 0;
			firstMaceTimer = 0;
			secondMaceTimer = 0;
		}
		else {
			anim.Play("rhino walk");
		}
	}
		
	public IEnumerator OnTriggerEnter (Collider hit) {
		if(gVariables.bossPhase == 2) {
			if(hit.tag == "FX laser") {
				health = health - 10;
				
				if(health <= 0) {
					ControlOverlay.lockOverlay = true;
					
					// Stops hits after death from restarting the explosion, so removeRhino is
					// wired only once.
					if( !explosionAnim.Playing ) {
						explosionAnim.Play();
						explosionAnim.animationCompleteDelegate = delegate { removeRhino(); };
	
						if( gameData.optionSfx == 0 ) audio.PlayOneShot(exp);
						
						yield return new WaitForSeconds(2);
						
						Vector3 pos = trans.position;
						pos.x = 2.5f;
						trans.position = pos;
					}
				} else anim.Play("rhino dmg");
			}
		}
	}

	public void removeRhino() {
		gVariables.clearStage();
	}
}
