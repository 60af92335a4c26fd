/*
 * When it touches an object tagged Monsters, counts the kill and reports achievements. It then
 * retags the target so this handler ignores it afterwards, awards 30 bonus points and 5 coins with
 * on-screen text, and tells the target to explode.
 */
using UnityEngine;

[System.Serializable]
public class PetLaser : MonoBehaviour {
	public Vector3 cPos;
	public AudioClip burnEnemy;

	private int laserKillCount = 0;
	
	public virtual void OnTriggerEnter(Collider hit) {
		if (hit.tag == "Monsters") {
			if (gVariables.isTutorial) {
				if (respawnThings_tutorial.nStageIdx == 8) {
					respawnThings_tutorial.sec_cleared_4++;
				}
			}
			
			// Because of the pre-increment, the fifth kill and every later one report 06, and the
			// tenth and later report 07. The count belongs to this instance.
			if (++laserKillCount > 4) ControlGameCenter.reportAchievement("achievement_06");
			if (laserKillCount >= 10) ControlGameCenter.reportAchievement("achievement_07");
			
			
			
			
			hit.tag = "Hitted Monster";
			
			// Sound plays only when optionSfx is 0.
			if (gameData.optionSfx == 0) {
				audio.PlayOneShot(burnEnemy);
			}
			gVariables.gBonusPoints += 30;
			gVariables.gCurCoins += 5;
			
			gVariables.TextBonus.text = "+30";
			
			gVariables.TextBonus.Commit();
			
			gVariables.TextBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
			
			gVariables.LunaBonus.text = "+5";
			
			gVariables.LunaBonus.Commit();
			
			gVariables.LunaBonusObj.localScale = new Vector3(1.5f, 1.5f, 1);
			
			hit.gameObject.SendMessage("explode");
		}
	}
}
