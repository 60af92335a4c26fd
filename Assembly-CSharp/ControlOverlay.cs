using UnityEngine;

/// <summary>
/// The darkness over the stage. The pet's light fades while the run goes on; below gLightMin the
/// pet is near death, and when it is out he falls asleep and the run is lost.
/// </summary>
[System.Serializable]
public class ControlOverlay : MonoBehaviour {
	/// <summary>
	/// Stops the fading and the pause button. ControlPurumiSet clears it two seconds into the run,
	/// SurvivalBreak when its panel has left.
	/// </summary>
	[System.NonSerialized]
	public static bool lockOverlay;
	
	private float fade;
	
	public void Start () {
		lockOverlay = true;
		fade = 0;
		// A run starts with the first row's drain and gain; PetScript.clearStage sets the later rows
		// at each survival break, which goes on in the same scene.
		gVariables.minusOverlay = hSurvivalMap.overlay_inf[0][0];
		gVariables.minusOverlayAtLv4 = hSurvivalMap.overlay_inf[0][1];
		gVariables.plusOverlay = hSurvivalMap.overlay_inf[0][2];
		gVariables.plusOverlayAtLv0 = hSurvivalMap.overlay_inf[0][3];
	}
	
	public void Update () {
		// No fading while stopped, dashing, keeping the light or in a special move.
		if(!lockOverlay && !gVariables.gIsGameOver && gVariables.gDashPhase == 0 && gVariables.gSpecialPhase != 3
			&& gVariables.purangiPhase == 0 && !gVariables.pinaSpecialPhase) {
			// A run resumed after the pet fell asleep (save-me, tutorial retry) starts with the
			// first light again.
			if(gVariables.gLightStatus <= 0)
				gVariables.gLightStatus = 15;
			
			fade += (gVariables.gCurPurumiLevel == 4 ? gVariables.minusOverlayAtLv4 : gVariables.minusOverlay) * Time.deltaTime;
			if(fade >= 1) {
				gVariables.gLightStatus -= (int)fade;
				fade -= (int)fade;
			}
			gVariables.isNearDeath = gVariables.gLightStatus < gVariables.gLightMin;
			
			if(gVariables.gLightStatus <= 0) {
				gVariables.gLightStatus = 0;
				if(gVariables.isTutorial) {
					gVariables.gfDmged_tutorial();
				} else {
					gVariables.resultD.setDeathType(5);
					gVariables.gfDmged();
				}
			}
		}
		
		// The light may pass gLightMax by one orb's worth.
		int light = gVariables.gLightStatus < gVariables.gLightMax ? gVariables.gLightStatus : gVariables.gLightMax;
		Color col = renderer.material.color;
		col.a = 0.7f * (gVariables.gLightMax - light) / gVariables.gLightMax;
		renderer.material.color = col;
	}
}
