/*
 * Lets an active pet shield absorb one monster hit. The monster is retagged, the shield is
 * switched off with its expire effect, and kill counts feed achievements and a tutorial counter.
 */
using UnityEngine;

[System.Serializable]
public class PetShield : MonoBehaviour {
	public AudioClip acHitEnemyShield;
	public int shieldKillCount;
	
	void OnStart() {
		shieldKillCount = 0;
	}
	
	void OnTriggerEnter (Collider hit) {
		if(!gPetStatus.gActiveShield ) return;
		
		if (hit.tag == "Monsters") {
			if( gVariables.isTutorial )
				if( respawnThings_tutorial.nStageIdx == 6 )
					respawnThings_tutorial.sec_cleared_3 ++;
			
            if(( ++shieldKillCount ) >	0 )
                ControlGameCenter.reportAchievement("achievement_04");
            if (shieldKillCount > 2)
                ControlGameCenter.reportAchievement("achievement_05");

			// Retagging stops this monster from matching the Monsters tag on later triggers.
			hit.tag = "Hitted Monster";
			if( gameData.optionSfx == 0 ) audio.PlayOneShot(acHitEnemyShield);

			gVariables.shieldTime = 0;
			gPetStatus.gActiveShield = false;
            gVariables.gPurumiShieldAnim.Play("purumi_shield_fx_expire");
            // This callback stops the shield effect once the expire animation has finished.
            gVariables.gPurumiShieldAnim.animationCompleteDelegate = delegate { fShieldExpireFxDelegate(); };
		}
    }

    public void fShieldExpireFxDelegate()
    {
        gVariables.gPurumiShieldAnim.Stop();        
    }
}
