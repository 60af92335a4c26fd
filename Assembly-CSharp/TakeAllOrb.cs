/*
 * Scores gold and red orb pickups against shared game state and blinks this object's material
 * during the take-all phase. OnTriggerEnter adds points by level and tracks a run of same-colored
 * orbs; completing a run grants extra coins and a shield or laser effect. It also updates the coin
 * counter and raises the light gauge that sets the level. The static methods run as tk2d
 * animation-complete callbacks, each attached when its clip starts.
 */
using UnityEngine;

[System.Serializable]
public class TakeAllOrb : MonoBehaviour {
    public Transform takeAllFx;

    private float alpha;
    private bool isFirst = true;

    private Transform trans;
    public void Awake() {
        trans = transform;
    }


    public void Update() {
		if(gVariables.gIsPauseMode) return;


        alpha = trans.renderer.material.color.a;


		// Alpha falls by ten per second, so 1.0 fades out in about 0.1 s and then snaps back to
		// 1.0, which gives a repeating blink. Outside the phase the alpha is left as it is.
		if(gPetStatus.TakeAllPhase) {
	        if(alpha > 0) {
	            var gObjColor  = trans.renderer.material.color;
	            gObjColor.a    = ((alpha-Time.deltaTime*10) >= 0) ? alpha-Time.deltaTime*10 : 0;
	            trans.renderer.material.color = gObjColor;
	        }else{
	            var gObjColor      = trans.renderer.material.color;
	            gObjColor.a    = 1.0f;
	            trans.renderer.material.color = gObjColor;
	        }
	    }
    }
    public void OnTriggerEnter(Collider hit){


        if(hit.tag=="Gold Orbs" || hit.tag=="Red Orbs") {

			var curLevel = gVariables.gCurPurumiLevel;
			// Level 0 or 1 gives 5, level 2 gives 7, level 3 gives 9 and level 4 gives 13. Any
			// other level gives nothing.
			if(curLevel == 0 || curLevel == 1) {
				gVariables.gBonusPoints += 5;
			}else if(curLevel == 2) {
				gVariables.gBonusPoints += 7;
			}else if(curLevel == 3) {
				gVariables.gBonusPoints += 9;
			}else if(curLevel == 4) {
				gVariables.gBonusPoints += 13;
			}
            // A different tag starts a new run at 1, since this orb is its first member.
            if(hit.tag == gVariables.gContinuousCoinType) {
				// The orb that brings the count to the maximum completes the run. Its 4 extra
				// coins plus the increment below make it worth 5 coins, and the count then
				// restarts at 0.
				if( (++gVariables.gContinuousCoinNum) >= gVariables.gMaxContinuousCoinNum ) {
					gVariables.gCurCoins += 4;
					gVariables.gBonusPoints += 50;

					// With a shield already up, the reward only resets shieldTime, whatever the
					// run color.
					if( !gPetStatus.gActiveShield ) {
						if( gVariables.gContinuousCoinType=="Gold Orbs" ) {
							gPetStatus.gActiveShield = true;
							gVariables.gPurumiShieldAnim.Play("purumi_shield_fx");
							gVariables.gPurumiShieldAnim.animationCompleteDelegate = (sprite, clipId) => fShieldFxDelegate();
						}else if( gVariables.gContinuousCoinType=="Red Orbs" ) {
							gPetStatus.laserPhase = true;
							gVariables.gPurumiLaserAnim.Play("purumi_laser_fx");
							gVariables.gPurumiLaserAnim.animationCompleteDelegate = (sprite, clipId) => fLaserFxDelegate();
						}
					} else {
						gVariables.shieldTime = 0;
					}
					gVariables.gContinuousCoinNum = 0;
				}
            }else{
                gVariables.gContinuousCoinType = hit.tag;
                gVariables.gContinuousCoinNum =  1;
            }


			// Destroy is deferred to the end of the frame, so the orb's position is still readable
			// on the lines below.
			Destroy(hit.gameObject);

		    Instantiate(takeAllFx, hit.gameObject.transform.position, Quaternion.identity);

		    gVariables.OrbTextMesh.text = string.Empty + (++gVariables.gCurCoins);
			gVariables.OrbTextMesh.Commit();

			// Moves the coin icon left as the counter gains digits. Offsets are tuned separately
			// for a 1136x640 screen, for Android, and for everything else. The thresholds test the
			// count after this pickup's increment.
			if(Screen.width == 1136 && Screen.height == 640) {
				if(gVariables.gCurCoins>=1000) {
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.74f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=100){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.87f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=10){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 1.04f;
				    gVariables.OrbImage.position = xPos;
				}
			}else if(Application.platform == RuntimePlatform.Android) {
				if(gVariables.gCurCoins>=1000) {
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.59f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=100){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.72f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=10){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.89f;
				    gVariables.OrbImage.position = xPos;
				}
			}else{
				if(gVariables.gCurCoins>=1000) {
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.54f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=100){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.67f;
				    gVariables.OrbImage.position = xPos;
				}else if(gVariables.gCurCoins>=10){
		            var xPos = gVariables.OrbImage.position;
		            xPos.x = 0.84f;
				    gVariables.OrbImage.position = xPos;
				}
			}

		    if(gVariables.gDashPhase == 0) {
				// Below 10 the level is (gauge+5)/10 truncated, so 0–4 give level 0 and 5–9 give
				// level 1; for example, 7 gives 1.2, truncated to 1. From 10 up the level is the
				// tens digit.
				if(gVariables.gLightStatus < gVariables.gLightMax) {
					gVariables.gLightStatus = (int)(gVariables.gLightStatus + ( (gVariables.gCurPurumiLevel==0) ? gVariables.plusOverlayAtLv0 : gVariables.plusOverlay));
                    gVariables.gCurPurumiLevel	= (int)( (gVariables.gLightStatus >=10) ? (gVariables.gLightStatus*0.1f) : ((gVariables.gLightStatus+5)*0.1f) );
				}
		    	gVariables.gPurumiAnim.Play(PetScript.aPurumiStatus[gVariables.gCurPurumiLevel][2]);
            }else{
                // In dash phase the gauge is not raised but rounded down to a multiple of ten: 37
                // gives (int)3.7*10 = 30.
                gVariables.gLightStatus = (int)(gVariables.gLightStatus*0.1f)*10;
            }
            gVariables.orbIcon.localScale = new Vector3(40.0f, 40.0f, 1.0f);
		}
    }

    /// <summary>
    /// While the shield is active, this plays the holding clip and keeps this callback attached, so
    /// it runs again if that clip completes. Otherwise it plays the expire clip and chains the
    /// stop.
    /// </summary>
    public static void fShieldFxDelegate() {
        if(gPetStatus.gActiveShield) {
            gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_holding");
        }else{
	        gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
	        gVariables.gPurumiShieldAnim.animationCompleteDelegate = (sprite, clipId) => fShieldExpireFxDelegate();
        }
    }
    public static void fLaserFxDelegate() {
		gPetStatus.laserPhase = false;
    }
    public static void fShieldExpireFxDelegate() {
        gVariables.gPurumiShieldAnim.Stop();
    }
}
