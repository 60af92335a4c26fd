/*
 * Spawns orbs, enemies and items from tables as the stage scrolls. A stage is a list of section
 * codes in hMaps.stage_maps; each code picks one pattern set in hOrbs. Within that set a pattern
 * is drawn at random, with no repeats until every pattern has been used. A pattern is read one
 * column per tick, and each of its five rows may spawn a prefab in a lane above this object. Ticks
 * are counted in frame time scaled by gCurSpeed. Update also sets boss flags and shows the name
 * banners. refreshMap must run before Update; Start calls it.
 */
using UnityEngine;

[System.Serializable]
public class respawnThings : MonoBehaviour {
    public Transform gold_orb;
    public Transform red_orb;
    public Transform mole_lv1;
    public Transform mole_lv2;
    public Transform bird;
    public Transform aligator;
    public Transform aligator_armor;
    public Transform wolf;
    public Transform turtle;
    public Transform turtle_lv2;
    public Transform lightkeeper;
    public Transform slow;
    public Transform magnet;
    public Transform invisible;
    public Transform takeall;
    public Transform dash_orange;
    public Transform dash_blue;
    public Transform pinkme;
	public tk2dTextMesh StartMsg;
	public tk2dTextMesh StartMsgSub;
    public Transform StartText;
	public tk2dTextMesh BossMsg;
	public tk2dTextMesh BossMsgSub;
    public Transform BossText;

    /// <summary>
    /// These statics are shared by every instance. refreshMap resets them, except cTime and rTime,
    /// which Update copies from checkTime and refreshTime.
    /// </summary>
    [System.NonSerialized]
    public static float cTime;
    [System.NonSerialized]
    public static float rTime;
    /// <summary>
    /// Column of the current pattern. It advances once per read tick and is reset to 0 when a new
    /// section starts.
    /// </summary>
    [System.NonSerialized]
    public static int idx;
    /// <summary>
    /// Scaled time since the section started; once it passes rTime, the next section is forced.
    /// </summary>
    [System.NonSerialized]
    public static float nDeltaForRndArray;
    /// <summary>
    /// Scaled time since the last column was read, compared against cTime.
    /// </summary>
    [System.NonSerialized]
    public static float nDeltaForCheckArray;
    /// <summary>
    /// Position in the current stage's section list. Once it equals the list length, all spawning
    /// for the stage stops.
    /// </summary>
    [System.NonSerialized]
    public static int nStageIdx;

    private float nTotalTime;
    private float nPlayingTime;
    private float curPosY;

    /// <summary>
    /// Pattern counts of each set. They are the exclusive upper bounds passed to Random.Range.
    /// </summary>
    private int nArraySizeEasy;
    private int nArraySizeNormal;
    private int nArraySizeHard;
    private int nArraySizeCrazy;
    private int nArraySizeBEasy;
    private int nArraySizeBNormal;
    private int nArraySizeBHard;
    /// <summary>
    /// Scaled duration of a whole section: checkTime times the column count.
    /// </summary>
    private float refreshTime;
    /// <summary>
    /// Scaled time between column reads. It is set to 0.1 in the constructor, so at gCurSpeed 1 ten
    /// columns are read per second.
    /// </summary>
    private float checkTime;
    /// <summary>
    /// Columns per pattern, taken from the first easy pattern's first row. Every pattern in every
    /// set is read with this width, so each needs five rows at least this long.
    /// </summary>
    private int nSectionSize;
    private int nMaxLength;
    private int curObjType;

    /// <summary>
    /// Pattern currently drawn from each set. The column read uses only the one that matches the
    /// current section code.
    /// </summary>
    private int nRndE;
    private int nRndN;
    private int nRndH;
    private int nRndC;
    private int nRndBE;
    private int nRndBN;
    private int nRndBH;

    /// <summary>
    /// Per-pattern marks for each set: 0 means not drawn in this cycle, -1 means drawn.
    /// </summary>
    private int[] aCountEasy;
    private int[] aCountNormal;
    private int[] aCountHard;
    private int[] aCountCrazy;
    private int[] aCountBEasy;
    private int[] aCountBNormal;
    private int[] aCountBHard;

    private int nEasyLen;
    private int nNormalLen;
    private int nHardLen;
    private int nCrazyLen;
    private int nBEasyLen;
    private int nBNormalLen;
    private int nBHardLen;
    /// <summary>
    /// Draws made in the current cycle for each set. When a count reaches the set size, all of that
    /// set's marks are cleared.
    /// </summary>
    private int idx_easy;
    private int idx_normal;
    private int idx_hard;
    private int idx_crazy;
    private int idx_beasy;
    private int idx_bnormal;
    private int idx_bhard;

    /// <summary>
    /// Local copy of gVariables.currentStage, synced at the top of every Update.
    /// </summary>
    private int nCurrentStage;
    private int nCurSection;

    private Vector3 position;
    private Transform trans;

    /// <summary>
    /// checkTime is private and not serialized, so the value set here is the one used.
    /// </summary>
    public respawnThings() {
        checkTime = 0.1f;
    }


    /// <summary>
    /// The cached transform's position is the spawn origin for every lane.
    /// </summary>
    public void Start(){
        trans = transform;

        refreshMap();
    }


    public void Update() {

        if(nCurrentStage != gVariables.currentStage) {
            nCurrentStage = gVariables.currentStage;
        }


		if(gVariables.gIsGameOver) {
			return;
		}


        // After the final section, nStageIdx equals the list length, and this return skips
        // everything below on every later frame.
        if( nStageIdx >= hMaps.stage_maps[nCurrentStage].Length) {
            return;
        }

        //스테이지 11,15,19 보스전 돌입시 모드에 따라 연출
        if( ( nCurrentStage == 11 && nStageIdx > 23 ) || ( nCurrentStage == 15 && nStageIdx > 18 ) || (nCurrentStage == 19 && nStageIdx > 20 ) ) {
            //대쉬모드 or 보스모드
    		if( gVariables.gDashPhase > 0 || gVariables.purangiPhase > 0) {
    			// In a boss range during a dash, the dash is switched once to phase 3 and the
    			// level's index-4 animation plays. The dash and absorb clips are rewound and
    			// stopped. With no dash but purangi active, isDashNBoss is set instead.
    			if(gVariables.gDashPhase != 3) {
    				// 다시 보스모드
					if( gVariables.gDashPhase > 0 ) {
						gVariables.gPurumiAnim.Play(PetScript.aPurumiStatus[gVariables.gCurPurumiLevel][4]);
						gVariables.gDashPhase = 3;
						gVariables.gPurumiDashOulAnim.SetFrame(0);
						gVariables.gPurumiDashOulAnim.Stop();
						gVariables.gPurumiDashSolAnim.SetFrame(0);
						gVariables.gPurumiDashSolAnim.Stop();
						gVariables.gPurumiDashBulAnim.SetFrame(0);
						gVariables.gPurumiDashBulAnim.Stop();
						gVariables.gPurumiAbsorbAnim.SetFrame(0);
						gVariables.gPurumiAbsorbAnim.Stop();
						// Returning here skips the section advance, the bossPhase update and the
						// column read for this frame.
						return;
					} else {
						gVariables.isDashNBoss = true;
					}
    			}
    		}else{
				// The flag is cleared only inside a boss range; elsewhere it keeps its last value.
				gVariables.isDashNBoss = false;
			}
		}


        // 체크시간이 지나면 검사
        cTime   = checkTime;
        // These are copied every frame, so a change to checkTime or refreshTime takes effect at
        // once.
        rTime   = refreshTime;

        // Both timers grow by frame time times gCurSpeed, so faster play reads columns sooner in
        // real time. For example, at speed 2 a 0.1 tick takes 0.05 s.
        nDeltaForRndArray   += (Time.deltaTime * gVariables.gCurSpeed);
        nDeltaForCheckArray += (Time.deltaTime * gVariables.gCurSpeed);


        // This runs on every frame while idx is 5 in the first section, not just once.
        if(nStageIdx == 0 && idx == 5) {
        	StageNames.ShowName(nCurrentStage);
        }



        // Shows the boss banner at column 50 of the section just before each boss range. Those are
        // sections 23, 18 and 20 of stages 11, 15 and 19.
        if(idx == 50) { // 보스전 메시지
			if( (nCurrentStage == 11 && nStageIdx == 23) || (nCurrentStage == 15 && nStageIdx == 18) || (nCurrentStage == 19 && nStageIdx == 20)) {// 보스전 일때
				StageNames_Boss.ShowName(0);
			}
        }



        // A new section starts when its time is up or all its columns were read, whichever comes
        // first. This runs before the column read below, so idx is back to 0 before it is used as
        // a column index again.
        if(nDeltaForRndArray > rTime || idx >= nSectionSize) {

            // On the last entry the index still moves past the end and Update returns. The length
            // check above then stops later frames.
            if(nStageIdx < hMaps.stage_maps[nCurrentStage].Length-1){
                nStageIdx++;
            }else if(nStageIdx < hMaps.stage_maps[nCurrentStage].Length){
                nStageIdx++;
				return;
            }
            nDeltaForRndArray = 0;


            // The ones digit picks the set: 0–3 are the normal difficulties and 4–6 the boss sets.
            // Adding 10 also spawns pinkme once at a fixed point when the section starts.
            nCurSection = hMaps.stage_maps[nCurrentStage][nStageIdx];


			if(nCurSection >= 10) {
				Instantiate(pinkme, new Vector3(-2f, 1.1f, 0.12f), Quaternion.identity);
				nCurSection -= 10;
			}


			// Retries until it finds a pattern whose mark is 0, then marks it -1. The loop always
			// ends, because a cycle is cleared as soon as every pattern has been drawn, so a 0
			// always remains. For example, with 3 easy patterns the draws might go 2, 0, 1. The
			// third draw reaches the set size and clears all marks, so any pattern may come next.
			if(nCurSection == 0) {
				nRndE   = Random.Range(0, nArraySizeEasy);

				while(aCountEasy[nRndE] != 0)
					nRndE   = Random.Range(0, nArraySizeEasy);
				--aCountEasy[nRndE];

				if((++idx_easy) >= nEasyLen) {
					for(var i=0;i<nEasyLen;++i)
						aCountEasy[i] = 0;
					idx_easy = 0;
				}
			}else if(nCurSection == 1) {
				// This and the branches below repeat the easy set's no-repeat draw for their own
				// set.
				nRndN   = Random.Range(0, nArraySizeNormal);


				while(aCountNormal[nRndN] != 0)
					nRndN   = Random.Range(0, nArraySizeNormal);
				--aCountNormal[nRndN];


				if((++idx_normal) >= nNormalLen) {
					for(var i=0;i<nNormalLen;++i)
						aCountNormal[i] = 0;
					idx_normal = 0;
				}
			}else if(nCurSection == 2) {
				nRndH   = Random.Range(0, nArraySizeHard);

				while(aCountHard[nRndH] != 0)
					nRndH   = Random.Range(0, nArraySizeHard);
				--aCountHard[nRndH];


				if((++idx_hard) >= nHardLen) {
					for(var i=0;i<nHardLen;++i)
						aCountHard[i] = 0;
					idx_hard = 0;
				}
			}else if(nCurSection == 3) {
				nRndC   = Random.Range(0, nArraySizeCrazy);

				while(aCountCrazy[nRndC] != 0)
					nRndC   = Random.Range(0, nArraySizeCrazy);
				--aCountCrazy[nRndC];


				if((++idx_crazy) >= nCrazyLen) {
					for(var i=0;i<nCrazyLen;++i)
						aCountCrazy[i] = 0;
					idx_crazy = 0;
				}
			}else if(nCurSection == 4) {
				nRndBE  = Random.Range(0, nArraySizeBEasy);

				while(aCountBEasy[nRndBE] != 0)
					nRndBE  = Random.Range(0, nArraySizeBEasy);
				--aCountBEasy[nRndBE];

				if((++idx_beasy) >= nBEasyLen) {
					for(var i=0;i<nBEasyLen;++i)
						aCountBEasy[i] = 0;
					idx_beasy = 0;
				}
			}else if(nCurSection == 5) {
				nRndBN  = Random.Range(0, nArraySizeBNormal);

				while(aCountBNormal[nRndBN] != 0)
					nRndBN  = Random.Range(0, nArraySizeBNormal);
				--aCountBNormal[nRndBN];

				if((++idx_bnormal) >= nBNormalLen) {
					for(var i=0;i<nBNormalLen;++i)
						aCountBNormal[i] = 0;
					idx_bnormal = 0;
				}
			}else if(nCurSection == 6) {
				nRndBH  = Random.Range(0, nArraySizeBHard);

				while(aCountBHard[nRndBH] != 0)
					nRndBH  = Random.Range(0, nArraySizeBHard);
				--aCountBHard[nRndBH];

				if((++idx_bhard) >= nBHardLen) {
					for(var i=0;i<nBHardLen;++i)
						aCountBHard[i] = 0;
					idx_bhard = 0;
				}
			}
            // The new pattern is read from its first column.
            idx = 0;
        }


        // Recomputed every frame from stage and section. Stages 11, 15 and 19 give boss phases 1,
        // 2 and 3 once past sections 23, 18 and 20.
        if(nCurrentStage == 11 && nStageIdx > 23) {
            gVariables.bossPhase = 1;
        }else if(nCurrentStage == 15 && nStageIdx > 18) {
            gVariables.bossPhase = 2;
        }else if(nCurrentStage == 19 && nStageIdx > 20) {
            gVariables.bossPhase = 3;
        }else{
            gVariables.bossPhase = 0;
        }


        //리프레쉬타임이 지나면 배열을 체크하여 생성
        if(nDeltaForCheckArray > cTime) {
            // Any time beyond cTime is dropped, so reads are at least cTime apart in scaled time.
            nDeltaForCheckArray = 0;

            // Read again on each tick. The +10 flag is stripped here without spawning pinkme
            // again.
            nCurSection  = hMaps.stage_maps[nCurrentStage][nStageIdx];


            if(nCurSection >= 10) {
				nCurSection -= 10;
			}


            // Lane i reads pattern row 4-i, so row 4 spawns in the lowest lane (i = 0). A value of
            // 0 spawns nothing.
            for(var i=0;i<5;++i) {
				if(nCurSection == 0) // easy
					curObjType = hOrbs.section_easy[nRndE][4-i][idx];
				else if(nCurSection == 1) // normal
					curObjType = hOrbs.section_normal[nRndN][4-i][idx];
				else if(nCurSection == 2) // hard
					curObjType = hOrbs.section_hard[nRndH][4-i][idx];
				else if(nCurSection == 3) // crazy
					curObjType = hOrbs.section_crazy[nRndC][4-i][idx];
				else if(nCurSection == 4) // boss easy
					curObjType = hOrbs.boss_easy[nRndBE][4-i][idx];
				else if(nCurSection == 5) // boss medium
					curObjType = hOrbs.boss_medium[nRndBN][4-i][idx];
				else if(nCurSection == 6) // boss hard
					curObjType = hOrbs.boss_hard[nRndBH][4-i][idx];

                if(curObjType > 0) {
                    position = trans.position;


					// Each prefab has its own base height, and every lane adds 0.24. z comes out
					// as -(1 - 0.24*i) whatever the base: -1 for lane 0 and about -0.04 for lane
					// 4, so higher lanes sit nearer z 0.
					if(curObjType == 1) {// gold_orb
						position.y = 0.1f+i*0.24f;
						position.z = -1 * (1.0f - (position.y-0.1f));
						Instantiate(gold_orb, position, Quaternion.identity);
					}else if(curObjType == 2) {// red_orb
						position.y = 0.1f+i*0.24f;
						position.z = -1 * (1.0f - (position.y-0.1f));
						Instantiate(red_orb, position, Quaternion.identity);
					}else if(curObjType == 3) {
						// Types 3 and 4 spawn nothing in boss phase 3. The continue only skips
						// this lane, and idx still advances.
						if(gVariables.bossPhase == 3) {
							continue;
						}

						//초급
						if(gVariables.baseStage == 4) {
							position.y = -0.07f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.07f));
							Instantiate(aligator, position, Quaternion.identity);
						//중급
						}else if(gVariables.baseStage == 8) {
							position.y = -0.04f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.04f));
							Instantiate(bird, position, Quaternion.identity);
						//고급
						}else if(gVariables.baseStage == 12) {
							position.y = 0.05f+i*0.24f;
							position.z = -1 * (1.0f - (position.y-0.05f));
							Instantiate(wolf, position, Quaternion.identity);
						//최고급
						}else if(gVariables.baseStage == 16) {
							position.y = -0.07f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.07f));
							Instantiate(aligator_armor, position, Quaternion.identity);
						//일반
						}else{
							position.y = -0.06f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.06f));
							Instantiate(mole_lv1, position, Quaternion.identity);
						}
					}else if(curObjType == 4)// mole_lv2
					{
						// Same as type 3, except baseStage 16 gives the wolf and the default is
						// mole_lv2.
						if(gVariables.bossPhase == 3) {
							continue;
						}

						//초급
						if(gVariables.baseStage == 4) {
							position.y = -0.07f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.07f));
							Instantiate(aligator, position, Quaternion.identity);
						//중급
						}else if(gVariables.baseStage == 8) {
							position.y = -0.04f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.04f));
							Instantiate(bird, position, Quaternion.identity);
						//고급
						}else if(gVariables.baseStage == 12) {
							position.y = 0.05f+i*0.24f;
							position.z = -1 * (1.0f - (position.y-0.05f));
							Instantiate(wolf, position, Quaternion.identity);
						//최고급
						}else if(gVariables.baseStage == 16) {
							position.y = 0.05f+i*0.24f;
							position.z = -1 * (1.0f - (position.y-0.05f));
							Instantiate(wolf, position, Quaternion.identity);
						//일반
						}else{
							position.y = -0.06f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.06f));
							Instantiate(mole_lv2, position, Quaternion.identity);
						}
					}else if(curObjType == 7) {// turtle
						// No turtle spawns when baseStage is 8. baseStage 16 uses the level-2
						// turtle.
						if(gVariables.baseStage != 8) {
							position.y = -0.06f+i*0.24f;
							position.z = -1 * (1.0f - (position.y+0.06f));
							if(gVariables.baseStage == 16)
								Instantiate(turtle_lv2, position, Quaternion.identity);
							else
								Instantiate(turtle, position, Quaternion.identity);
						}
					}else if(curObjType == 8) {// lightkeeper
						position.y = -0.55f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.55f));
						// Item types 8–14 take this spawner's rotation instead of identity. Types
						// 5 and 6, and any value above 14, spawn nothing.
						Instantiate(lightkeeper, position, trans.rotation);
					}else if(curObjType == 9) {// slow
						position.y = -0.552f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.552f));
						Instantiate(slow, position, trans.rotation);
					}else if(curObjType == 10) {// magnet
						position.y = -0.01f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.01f));
						Instantiate(magnet, position, trans.rotation);
					}else if(curObjType == 11) {// takeall
						position.y = -0.533f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.533f));
						Instantiate(takeall, position, trans.rotation);
					}else if(curObjType == 12) {// invisible
						position.y = -0.535f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.535f));
						Instantiate(invisible, position, trans.rotation);
					}else if(curObjType == 13) {// dash_orange
						position.y = -0.46f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.46f));
						Instantiate(dash_orange, position, trans.rotation);
					}else if(curObjType == 14) {// dash_blue
						position.y = -0.46f+i*0.24f;
						position.z = -1 * (1.0f - (position.y+0.46f));
						Instantiate(dash_blue, position, trans.rotation);
					}
                }
            }
            // Advances even when every lane was empty or skipped, so one column is used up per
            // tick.
            idx++;
        }
    }

    /// <summary>
    /// Resets the timers, draw counts, marks and section position for gVariables.currentStage. It
    /// also makes a first random draw from every set, which supplies section 0's pattern and is not
    /// marked as drawn.
    /// </summary>
    public void refreshMap() {
        nDeltaForRndArray       = 0;
        nDeltaForCheckArray     = 0;

        nTotalTime              = hMaps.stages[gVariables.currentStage][4];
        nPlayingTime            = 0;

        nArraySizeEasy          = hOrbs.section_easy.Length;
        nArraySizeNormal        = hOrbs.section_normal.Length;
        nArraySizeHard          = hOrbs.section_hard.Length;
        nArraySizeCrazy         = hOrbs.section_crazy.Length;

        nArraySizeBEasy          = hOrbs.boss_easy.Length;
        nArraySizeBNormal        = hOrbs.boss_medium.Length;
        nArraySizeBHard          = hOrbs.boss_hard.Length;

        // Requires at least one easy pattern with at least one row.
        nSectionSize            = hOrbs.section_easy[0][0].Length;
        // For example, 100 columns at 0.1 give a section of 10 scaled units, which is 10 s at
        // gCurSpeed 1.
        refreshTime             = checkTime*nSectionSize;

        nRndE                   = Random.Range(0, nArraySizeEasy);
        nRndN                   = Random.Range(0, nArraySizeNormal);
        nRndH                   = Random.Range(0, nArraySizeHard);
        nRndC                   = Random.Range(0, nArraySizeCrazy);

        nRndBE                  = Random.Range(0, nArraySizeBEasy);
        nRndBN                  = Random.Range(0, nArraySizeBNormal);
        nRndBH                  = Random.Range(0, nArraySizeBHard);

        idx                     = 0;
        idx_easy                = 0;
        idx_normal              = 0;
        idx_hard                = 0;
        idx_crazy               = 0;

        idx_beasy               = 0;
        idx_bnormal             = 0;
        idx_bhard               = 0;

        nStageIdx               = 0;

        nMaxLength = (nEasyLen <= nNormalLen)?nNormalLen:nEasyLen;
        nMaxLength = (nMaxLength <= nHardLen)?nHardLen:nMaxLength;
        nMaxLength = (nMaxLength <= nCrazyLen)?nCrazyLen:nMaxLength;
        nMaxLength = (nMaxLength <= nBNormalLen)?nBNormalLen:nMaxLength;
        nMaxLength = (nMaxLength <= nBEasyLen)?nBEasyLen:nMaxLength;
        nMaxLength = (nMaxLength <= nBHardLen)?nBHardLen:nMaxLength;

		// Fresh arrays start every pattern unmarked.
		aCountEasy                  = new int[hOrbs.section_easy.Length];
		aCountNormal                = new int[hOrbs.section_normal.Length];
		aCountHard                  = new int[hOrbs.section_hard.Length];
		aCountCrazy                 = new int[hOrbs.section_crazy.Length];
		aCountBEasy                 = new int[hOrbs.boss_easy.Length];
		aCountBNormal               = new int[hOrbs.boss_medium.Length];
		aCountBHard                 = new int[hOrbs.boss_hard.Length];

		nEasyLen                    = aCountEasy.Length;
		nNormalLen                  = aCountNormal.Length;
		nHardLen                    = aCountHard.Length;
		nCrazyLen                   = aCountCrazy.Length;
		nBEasyLen                   = aCountBEasy.Length;
		nBNormalLen                 = aCountBNormal.Length;
		nBHardLen                   = aCountBHard.Length;

        for(var i=0; i<nMaxLength; ++i) {
            if(i<nEasyLen)
                aCountEasy[i]       = 0;
            if(i<nNormalLen)
                aCountNormal[i]     = 0;
            if(i<nHardLen)
                aCountHard[i]       = 0;
            if(i<nCrazyLen)
                aCountCrazy[i]      = 0;

            if(i<nBEasyLen)
                aCountBEasy[i]      = 0;
            if(i<nBNormalLen)
                aCountBNormal[i]    = 0;
            if(i<nBHardLen)
                aCountBHard[i]      = 0;
        }
        // Syncs the local stage, so Update indexes the same stage's map that these values were
        // reset for.
        nCurrentStage = gVariables.currentStage;
    }
}
