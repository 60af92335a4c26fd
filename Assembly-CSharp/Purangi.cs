/*
 * Handles purangi's collisions: monsters it touches explode, and each gold or red orb it touches
 * is destroyed and scored. Scoring adds level-based bonus points and tracks runs of the same orb
 * tag for a streak reward. It also updates the coin text, shifts the orb image for wider counts,
 * and raises the light status that sets purumi level. Its position is published in a static each
 * frame for other code.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Purangi : MonoBehaviour {
	public Vector3 cPos;
	
	[NonSerialized]
	public static Vector3 curPurangiPos;
	
	public void Update () {
		curPurangiPos = transform.position;
	}
	
	public void OnTriggerEnter (Collider hit) {
		if (hit.tag == "Monsters") {
			hit.gameObject.SendMessage("explode");
		}
		else if( hit.tag == "Gold Orbs" || hit.tag == "Red Orbs" ) {
			// Levels 0 and 1 give 5 points, 2 gives 7, 3 gives 9 and 4 gives 13; any other level
			// adds nothing.
			switch( gVariables.gCurPurumiLevel )
			{
				case 0:
				case 1:
					gVariables.gBonusPoints += 5;
					break;
				case 2:
					gVariables.gBonusPoints += 7;
					break;
				case 3:
					gVariables.gBonusPoints += 9;
					break;
				case 4:
					gVariables.gBonusPoints += 13;
					break;
			}
			
			// A run of same-tag orbs that reaches gMaxContinuousCoinNum pays 4 coins and 50
			// points, then the count restarts from 0. A different tag starts a new run at 1.
			if( hit.tag == gVariables.gContinuousCoinType ) {
				if( ++gVariables.gContinuousCoinNum >= gVariables.gMaxContinuousCoinNum ) {
					gVariables.gCurCoins += 4;
					gVariables.gBonusPoints += 50;
					gVariables.gContinuousCoinNum = 0;
				}
			}
			else {
				gVariables.gContinuousCoinType = hit.tag;
				gVariables.gContinuousCoinNum = 1;
			}
			
			Destroy(hit.gameObject);
			
			// The orb collected here adds one coin before the layout check below.
			gVariables.OrbTextMesh.text = "" + (++gVariables.gCurCoins);
			gVariables.OrbTextMesh.Commit();
			
			//text control
			if( Screen.width == 1136 && Screen.height == 640 ) {
				// Checked after the increment above, so the shift happens with the orb that adds
				// a digit.
				if( gVariables.gCurCoins >= 1000 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.74f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 100 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.87f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 10 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 1.04f;
					gVariables.OrbImage.position = orbImgPos;
				}
			}
			else if( Application.platform == RuntimePlatform.Android ) {
				if( gVariables.gCurCoins >= 1000 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.59f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 100 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.72f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 10 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.89f;
					gVariables.OrbImage.position = orbImgPos;
				}		
			}
			else {
				if( gVariables.gCurCoins >= 1000 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.54f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 100 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.67f;
					gVariables.OrbImage.position = orbImgPos;
				}
				else if( gVariables.gCurCoins >= 10 ) {
                    Vector3 orbImgPos = gVariables.OrbImage.position;
					orbImgPos.x = 0.84f;
					gVariables.OrbImage.position = orbImgPos;
				}					
			}
			
			if( gVariables.gLightStatus < gVariables.gLightMax ){
				// Level 0 uses plusOverlayAtLv0 and other levels use plusOverlay; the sum is cast
				// to int.
				gVariables.gLightStatus = (int)( gVariables.gLightStatus + (( gVariables.gCurPurumiLevel == 0 ) ? gVariables.plusOverlayAtLv0 : gVariables.plusOverlay) );
				
				// From 10 up, the level is the tens digit (25 gives 2). Below 10 the value is
				// first offset by 5, so 7 gives 1 and 4 gives 0.
				if( gVariables.gLightStatus >= 10 ) gVariables.gCurPurumiLevel = (int)( gVariables.gLightStatus*0.1f );
				else gVariables.gCurPurumiLevel = (int)( (gVariables.gLightStatus+5)*0.1f );
			}
			gVariables.orbIcon.localScale = new Vector3(40f, 40f, 1f);
		} //red|gold orb
	}
	
	public void OnBecameVisible () {
		enabled = true;
	}
	
	/// <summary>
	/// While off screen Update stops, so curPurangiPos keeps its last value.
	/// </summary>
	public void OnBecameInvisible () {
		enabled = false;
	}
}
