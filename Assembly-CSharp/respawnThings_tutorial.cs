/*
 * Drives the tutorial run, which alternates gaps (odd nStageIdx) with seven sections (even
 * nStageIdx 2 to 14). It advances one map column each time a distance-scaled timer passes
 * checkTime, and spawns that column's objects from hOrbs.tutorial_map. At each section end it
 * checks that section's sec_cleared counter, then either starts isSuccessed or damages the player;
 * the failure flag later starts isFailed, which replays the section. The skip button jumps past a
 * section, and reaching nStageIdx 15 ends the tutorial and loads the next level. Start must run
 * first, because it resets the shared static progress state.
 */
using UnityEngine;

public class respawnThings_tutorial : MonoBehaviour {
	public Transform gold_orb;
	public Transform red_orb;
	public Transform mole_lv1;
	public Transform magnet;
	public Transform invisible;
	public Transform takeall;
	public Transform tap;
	public Transform pinkme;
	float checkTime = 0.1f;
	
	/// <summary>
	/// Accumulates Time.deltaTime times gCurSpeed, so columns advance with distance travelled
	/// rather than time. It resets to 0 on each column, which drops any excess.
	/// </summary>
	static public float nDeltaForCheckArray;
	static public float cTime;
	/// <summary>
	/// Column count of the current stretch: 10 after start or failure, 30 for a gap and 140 for a
	/// section.
	/// </summary>
	int nSectionSize;
	
	/// <summary>
	/// Current map column. In a section it starts at -10, where negative values only delay and show
	/// the intro.
	/// </summary>
	static public int idx;

	/// <summary>
	/// Section n uses nStageIdx 2n and array index n-1.
	/// </summary>
	static public int nStageIdx;

	int curObjType;
	int nCurrentStage;
	Vector3 position;
	
	public tk2dTextMesh EndMsgSuccess;
	public tk2dTextMesh EndMsgFail;
	
	Transform trans;
	
	public virtual void Start () {
		trans = transform;
		
		gVariables.isTutorial = true;		
		
		// Statics keep their values across scene loads, so each one is reset here before the first
		// Update.
		nDeltaForCheckArray = 0;
		idx = 0;
		nStageIdx = 1;
		nSectionSize = 10;
		
		sec_cleared_2 = 0;
		sec_cleared_3 = 0;
		sec_cleared_4 = 0;
		sec_cleared_5 = 0;
		sec_cleared_6 = 0;
		sec_cleared_7 = 0;
		
		gVariables.tapsetA = tapsetA;
		gVariables.tapsetB = tapsetB;
	}
	
	public GameObject tut_bg;
	public GameObject tut_section;
	public GameObject tut_section_num;
	public tk2dTextMesh tut_section_num1;
	public GameObject tut_skip_btn;
	public GameObject[] tut_sec;
	
	public Transform clearStageObj;
	
	/// <summary>
	/// Success counters for sections 2 to 7, read at section end; this class only reads and zeroes
	/// them.
	/// </summary>
	static public int sec_cleared_2;
	static public int sec_cleared_3;
	static public int sec_cleared_4;
	static public int sec_cleared_5;
	static public int sec_cleared_6;
	static public int sec_cleared_7;
	
	public Transform startMsg;
	
	public GameObject tapsetA;
	public GameObject tapsetB;
	
	public virtual void Update () {
		if(gVariables.gIsFailed){
			// The flag is cleared at once so that isFailed starts a single time per failure.
			gVariables.gIsFailed = false;
			EndMsgFail.text = "Let's Try again!";
			EndMsgFail.Commit();			
			StartCoroutine(isFailed());
			CharacterScript.TutFailed = true;

			return;
		}
		
		if(gVariables.gIsGameOver) return;
		
		// The skip button is activated with the section intro at idx -10 and hidden at idx 30 or
		// on skip.
		if( tut_skip_btn.active == true && Input.GetMouseButtonDown(0)) {

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;		

			if (Physics.Raycast(ray,out hit)){
				if(hit.collider != null){
					if(hit.collider.gameObject.tag == "Skip"){
						tut_bg.SetActive(false);
						tut_section.SetActive(false);
						tut_section_num.SetActive(false);
						tut_skip_btn.SetActive(false);
						// During a section this is its panel (for example, nStageIdx 6 gives index
						// 2). The increment then turns the section into the following gap, so its
						// success check never runs.
						tut_sec[(int)(nStageIdx * 0.5f - 1)].SetActive(false);
						nStageIdx = nStageIdx + 1;
						// Skipping section 7 ends the tutorial here, without isSuccessed's message
						// or pause.
						if(nStageIdx == 15){
							gVariables.isTutorial = false;
							
							if(PlayerPrefs.HasKey("TutorialFlag") == false)
							{
							    PlayerPrefs.SetInt("TutorialFlag", 1);
								SaveMe.isSaveMePhase = false;
								
								Application.LoadLevel(3);
							}else{
								gVariables.curScene = 2;
								Application.LoadLevel(2);
							}
						}
						// Setting idx to 29 with size 30 leaves one more column of the gap, which
						// spawns nothing, before the gap is finished.
						nSectionSize = 30;
						idx = 29;
						nDeltaForCheckArray = 0;
					}
				}
			}
		}
		
		cTime = checkTime;
		// At gCurSpeed 2 and 60 frames per second this adds about 0.033 a frame, so a column
		// passes every fourth frame (0.133 > 0.1).
		nDeltaForCheckArray += Time.deltaTime * gVariables.gCurSpeed;
		
		if(idx >= nSectionSize)//구간끝
		{		
			// Odd nStageIdx has no case, so a gap ends without any check.
			switch(nStageIdx)
			{
				case 2: StartCoroutine(isSuccessed()); break;
				// When a goal is missed, the player is damaged, which steps the stage index back, and
				// the method returns without advancing it; the failure path then replays the section.
				case 4: if (sec_cleared_2 >= 5) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
				case 6: if (sec_cleared_3 >= 1) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
				case 8: if (sec_cleared_4 >= 1) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
				case 10: if (sec_cleared_5 >= 1) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
				case 12: if (sec_cleared_6 >= 1) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
				case 14: if (sec_cleared_7 >= 1) StartCoroutine(isSuccessed()); else { gVariables.gfDmged_tutorial(); return; } break;
			}			
			
			// isSuccessed, started above before this increment, reads 15 after its wait and ends
			// the tutorial; past 15 nothing advances.
			if(nStageIdx < 15)
			{
				nStageIdx++;
			
				if(nStageIdx % 2 == 0)
				{
					// Shows the section number; for example, nStageIdx 4 shows 2.
					tut_section_num1.text = string.Empty+(nStageIdx * 0.5f);
					tut_section_num1.Commit();
					nSectionSize = 140;
					// Ten intro columns from -10, spawning at 0 to 99, then 100 to 139 stay empty.
					idx = -10;
				}else{
					nSectionSize = 30;
					idx = 0; 				
				}
			}
		}
		
		if(nDeltaForCheckArray > cTime)
		{
			nDeltaForCheckArray = 0;
			
			if(nStageIdx % 2 == 0)
			{
				
				// Section 7 adds one pinkme at a fixed spot at its first column.
				if(idx == 0 && nStageIdx == 14){
				Instantiate( pinkme, (new Vector3(1f, 1.1f, 0.12f) ), Quaternion.identity);
				}else if(idx == -10){
					tut_bg.SetActive(true);
					tut_section.SetActive(true);
					tut_section_num.SetActive(true);
					tut_skip_btn.SetActive(true);
					// (nStageIdx + 1) * 0.5 - 1 truncates to the same index as nStageIdx * 0.5 -
					// 1; for example, 4 gives 1.5, then 1.
					tut_sec[(int)((nStageIdx + 1)*0.5f - 1)].SetActiveRecursively(true);
				}else if(idx == 30){
					tut_bg.SetActive(false);
					tut_section.SetActive(false);
					tut_section_num.SetActive(false);
					tut_skip_btn.SetActive(false);
					tut_sec[(int)(nStageIdx *0.5f - 1)].SetActiveRecursively(false);
				}
				
				// tapsetB turns on at column 80 of section 7 only when chargedFX is set, and is
				// forced off on every column of the other sections.
				if(nStageIdx == 14 && idx == 80){
						if(gVariables.chargedFX) gVariables.tapsetB.SetActive(true);
				}else if(nStageIdx != 14){
					gVariables.tapsetB.SetActive(false);					
				}
				
				// Columns outside 0 to 99 spawn nothing, and idx still advances before returning.
				if(idx >= 100 || idx < 0) {
					idx++;
					return;
				}
				
				for(int i = 0;i<5;i++)
				{
					// The map is indexed by section, then row 0 to 4, then column; 0 and unlisted
					// types spawn nothing.
					curObjType = hOrbs.tutorial_map[ UnityScript.Lang.UnityBuiltins.parseInt(nStageIdx *0.5f - 1)][i][idx];
					if(curObjType > 0) {
						
						position = trans.position;
						
						switch(curObjType)
						{
							// Rows step 0.24 in y, and z works out to -(1 - 0.24 * i). For
							// example, a gold orb in row 2 lands at y 0.58, z -0.52. Each type has
							// its own y offset, and tap keeps the spawner's z.
							case 1: position.y = 0.1f + i  * 0.24f; position.z = -1*(1f - (position.y - 0.1f)); Instantiate( gold_orb, position, Quaternion.identity); break;
							case 2: position.y = 0.1f + i * 0.24f; position.z = -1*(1f - (position.y - 0.1f)); Instantiate( red_orb, position, Quaternion.identity); break;
							case 3: position.y = -0.06f + i * 0.24f; position.z = -1*(1f - (position.y + 0.06f)); Instantiate( mole_lv1, position, Quaternion.identity); break;
							case 10: position.y = -0.01f + i * 0.24f; position.z = -1*(1f - (position.y + 0.01f)); Instantiate( magnet, position, trans.rotation); break;
							case 11: position.y = -0.533f + i * 0.24f; position.z = -1*(1f - (position.y + 0.533f)); Instantiate( takeall, position, trans.rotation); break;
							case 12: position.y = -0.535f + i * 0.24f; position.z = -1*(1f - (position.y + 0.535f)); Instantiate( invisible, position, trans.rotation); break;
							case 20: position.y = -0.15f + i * 0.24f; Instantiate( tap, position, trans.rotation); break;
						}
					}	
				}
			}
			idx++;
		}
	}
	
	/// <summary>
	/// Resets the section after a 3 second failure message and returns idx to 0 with size 10.
	/// gVariables.gfDmged_tutorial has stepped nStageIdx back to the gap before the section, so
	/// these ten columns end the gap and the same section replays from its intro.
	/// </summary>
	public virtual System.Collections.IEnumerator isFailed(){
		gVariables.gContinuousCoinNum = 0;
		yield return new WaitForSeconds(3f);
		EndMsgFail.text = string.Empty;
		EndMsgFail.Commit();
		idx = 0;
		nDeltaForCheckArray = 0;
		nSectionSize = 10;

		// The counters restart so that the replayed section must be cleared from scratch.
		sec_cleared_2 = 0;
		sec_cleared_3 = 0;
		sec_cleared_4 = 0;
		sec_cleared_5 = 0;
		sec_cleared_6 = 0;
		sec_cleared_7 = 0;
		
		gVariables.resetBossPhase = true;

		// Removes every object tagged Monsters that is left over from the failed attempt.
		var monsters		= GameObject.FindGameObjectsWithTag("Monsters");
		
		for (var i = 0; i < monsters.Length; i++)
			Destroy(monsters[i]);

		
		// clearStageObj is made opaque and placed at z -1, x 0.1. After 0.2 seconds it moves to x
		// 0, z 5.
		var meshColor = clearStageObj.renderer.material.color;
		meshColor.a = 1f;
		clearStageObj.renderer.material.color = meshColor;
		
		Vector3 originV = clearStageObj.position;
		originV.z = -1;
		clearStageObj.position = originV;
		
		Vector3 vPos = clearStageObj.position;
		vPos.x = 0.1f;
		clearStageObj.position = vPos;

		// Clearing gIsGameOver lets Update resume advancing columns.
		gVariables.gIsGameOver = false;
		gPetStatus.gActiveShield = false;
		gPetStatus.laserPhase = false;
		gPetStatus.TakeAllPhase = false;

		gVariables.gPurumiAnim.animationCompleteDelegate = PetScript_tutorial.animCompleteDelegate;
		gVariables.gPurumiAnim.Play( PetScript_tutorial.aPurumiStatus[gVariables.gCurPurumiLevel][3] );
		
		gVariables.gPinaAnim.animationCompleteDelegate = CharacterScript.PinaCompleteDelegate; 
		gVariables.gPinaAnim.Play( CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][1] );
		
		yield return new WaitForSeconds(0.2f);
		
		Vector3 vPos2;
		vPos2 = clearStageObj.position;
		vPos2.x = 0;
		clearStageObj.position = vPos2;
		
		Vector3 OriginV2 = clearStageObj.position;
		OriginV2.z = 5;
		clearStageObj.position = OriginV2;
		
		gVariables.gPurumiAnim.animationCompleteDelegate = PetScript_tutorial.animCompleteDelegate;
		gVariables.gPurumiAnim.Play( PetScript_tutorial.aPurumiStatus[gVariables.gCurPurumiLevel][4] );
	}
	/// <summary>
	/// Shows the success message for 2 seconds. Only when nStageIdx is 15 does it end the tutorial:
	/// the first completion sets TutorialFlag, shows startMsg for 3 seconds and loads level 3,
	/// while later runs load level 2.
	/// </summary>
	public virtual System.Collections.IEnumerator isSuccessed(){
		gVariables.gContinuousCoinNum = 0;
		EndMsgSuccess.text = "Great! Nicely done!";
		EndMsgSuccess.Commit();
		
		gVariables.gPurumiAnim.animationCompleteDelegate = PetScript_tutorial.animCompleteDelegate;
		gVariables.gPurumiAnim.Play( PetScript_tutorial.aPurumiStatus[gVariables.gCurPurumiLevel][5] );
		
		gVariables.gPinaAnim.animationCompleteDelegate = CharacterScript.PinaCompleteDelegate; 
		gVariables.gPinaAnim.Play( CharacterScript.pinaSprite[CharacterScript.pinaSpriteIdx][5] );

		
		yield return new WaitForSeconds(2f);
		EndMsgSuccess.text =string.Empty;
		EndMsgSuccess.Commit();
		if(nStageIdx == 15){
			
			
			gVariables.isTutorial = false;
			
			if(PlayerPrefs.HasKey("TutorialFlag") == false)
			{
			    PlayerPrefs.SetInt("TutorialFlag", 1);
				SaveMe.isSaveMePhase = false;

				Vector3 vPos = startMsg.position;
				vPos.z = -7;
				startMsg.position = vPos;
				yield return new WaitForSeconds(3f);
				
				
				Application.LoadLevel(3);
			}else{
				gVariables.curScene = 2;
				Application.LoadLevel(2);
			}
		}
	}

}
