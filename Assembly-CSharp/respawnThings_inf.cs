/*
 * Spawns prefab clones in five lanes at this object's position by walking the current stage's plan
 * of section codes from hSurvivalMap and emitting one column of a pattern from hOrbs at a time.
 * Update adds speed-scaled time to two static timers. One timer starts the next section and picks
 * its pattern from the matching pool without repeats. The other emits the next column and advances
 * the static column index idx. refreshMap resets all of this state and must run before Update
 * reads the pools, which Start ensures. It runs again when gVariables.currentStage changes, or
 * when doRefreshMap is set during a SurvivalBreak slide-in.
 */
using System;
using UnityEngine;
[Serializable]
public class respawnThings_inf : MonoBehaviour
{
    /// <summary>
    /// Prefabs cloned by Update; which one a pattern cell produces depends on its type code and,
    /// for some codes, on the base stage.
    /// </summary>
    public Transform gold_orb;
    public Transform red_orb;
    public Transform mole_lv1;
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
    /// <summary>
    /// Speed-scaled time since the current section began; once it exceeds rTime the next section
    /// starts. Being static, it is shared by every instance, and refreshMap zeroes it.
    /// </summary>
    [NonSerialized]
    public static float nDeltaForRndArray;
    /// <summary>
    /// Speed-scaled time since the last column was emitted, compared against cTime.
    /// </summary>
    [NonSerialized]
    public static float nDeltaForCheckArray;
    private float nTotalTime;
    private float nPlayingTime;
    private float curPosY;
    private int nArraySizeEasy;
    private int nArraySizeNormal;
    private int nArraySizeHard;
    private int nArraySizeCrazy;
    private int nArraySizeBEasy;
    private int nArraySizeBNormal;
    private int nArraySizeBHard;
    /// <summary>
    /// Length of one section, checkTime times the column count; for example, 20 columns give 0.1 ×
    /// 20 = 2.
    /// </summary>
    private float refreshTime;
    /// <summary>
    /// Spacing between columns in speed-scaled seconds; refreshTime is derived from it.
    /// </summary>
    private float checkTime = 0.1f;
    /// <summary>
    /// Columns per pattern, taken from the first easy pattern's first row; every pattern row is
    /// read with idx below this bound, so all patterns must be at least this wide.
    /// </summary>
    private int nSectionSize;
    private int nMaxLength;
    private int curObjType;
    /// <summary>
    /// Index of the chosen pattern in each pool; only the one matching the current section code is
    /// read when emitting columns.
    /// </summary>
    private int nRndE;
    private int nRndN;
    private int nRndH;
    private int nRndC;
    private int nRndBE;
    private int nRndBN;
    private int nRndBH;
    /// <summary>
    /// Number of patterns marked used in each pool's current cycle; reaching the pool size clears
    /// the marks.
    /// </summary>
    private int idx_easy;
    private int idx_normal;
    private int idx_hard;
    private int idx_crazy;
    private int idx_beasy;
    private int idx_bnormal;
    private int idx_bhard;
    /// <summary>
    /// Static copies of checkTime and refreshTime, rewritten on every frame that gets past the
    /// gates in Update.
    /// </summary>
    [NonSerialized]
    public static float cTime;
    [NonSerialized]
    public static float rTime;
    /// <summary>
    /// Column of the current pattern that is emitted next; reset to 0 at each section start.
    /// </summary>
    [NonSerialized]
    public static int idx;
    /// <summary>
    /// Position in the stage's section plan; once it reaches the plan length, spawning stops until
    /// refreshMap resets it.
    /// </summary>
    [NonSerialized]
    public static int nStageIdx;
    /// <summary>
    /// Use marks per pattern in each pool: 0 means unused and -1 means used in this cycle; fresh
    /// arrays start all zero.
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
    /// Stage the current state was built for; a mismatch with gVariables.currentStage makes Update
    /// rebuild.
    /// </summary>
    private int nCurrentStage;
    private int nCurSection;
    private Vector3 position;
    private Transform trans;
    /// <summary>
    /// Rebuild request served only while SurvivalBreak.slideinPhase is above zero; Update clears it
    /// after rebuilding.
    /// </summary>
    [NonSerialized]
    public static bool doRefreshMap;
    /// <summary>
    /// Caches the transform used for every spawn position and builds the initial state, so the
    /// pools are sized before the first Update.
    /// </summary>
    public virtual void Start()
    {
        trans = transform;
        refreshMap();
    }
    public virtual void Update()
    {
        // This check comes before the game-over test, so a stage change rebuilds state even while
        // the game is over.
        if (nCurrentStage != gVariables.currentStage)
        {
            refreshMap();
        }
        
        if (gVariables.gIsGameOver)
        {
            return;
        }
        
        // During a slide-in nothing spawns and the timers don't advance; a pending doRefreshMap
        // request is served here.
        if (SurvivalBreak.slideinPhase > 0)
        {
            if (doRefreshMap)
            {
                refreshMap();
                doRefreshMap = false;
            }
            
            return;
        }
        
        // The plan is used up; this return holds on every frame until refreshMap resets nStageIdx.
        if (nStageIdx >= hSurvivalMap.stage_maps_inf[nCurrentStage].Length)
        {
            return;
        }
        
        // Near the boss parts of stages 11, 15 and 19, spawning waits while a dash or purangi move
        // runs. An active dash is forced into phase 3 with its effect animations reset to frame 0.
        // A purangi move only sets isDashNBoss. Unless the dash is already in phase 3, each branch
        // returns, so no columns are produced on that frame.
        if ((nCurrentStage == 11 && nStageIdx > 22 || (nCurrentStage == 15 && nStageIdx > 17 || (nCurrentStage == 19 && nStageIdx > 19))) && (gVariables.gDashPhase > 0 || gVariables.purangiPhase != 0))
        {
            if (gVariables.gDashPhase != 3)
            {
                if (gVariables.gDashPhase > 0)
                {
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
                    return;
                }
                
                gVariables.isDashNBoss = true;
                return;
            }
        }
        else
        {
            // Outside the gated boss parts, or when no dash or purangi move runs, the flag is
            // cleared every frame.
            gVariables.isDashNBoss = false;
        }
        
        cTime = checkTime;
        rTime = refreshTime;
        // Both timers grow with gCurSpeed, so column spacing follows the scroll speed rather than
        // wall-clock time.
        nDeltaForRndArray += Time.deltaTime * gVariables.gCurSpeed;
        nDeltaForCheckArray += Time.deltaTime * gVariables.gCurSpeed;
        // idx reaching nSectionSize also ends the section, so the column read below stays inside
        // the pattern even when the time test lags.
        if (nDeltaForRndArray > rTime || idx >= nSectionSize)
        {
            // On the plan's last entry, the increment sets nStageIdx to the plan length and
            // returns, and the check above then stops spawning; otherwise the next entry is
            // loaded.
            if (nStageIdx < hSurvivalMap.stage_maps_inf[nCurrentStage].Length - 1)
            {
                nStageIdx++;
            }
            else if (nStageIdx < hSurvivalMap.stage_maps_inf[nCurrentStage].Length)
            {
                nStageIdx++;
                return;
            }
            
            // Any overshoot beyond rTime is dropped rather than carried into the next section.
            nDeltaForRndArray = 0;
            nCurSection = hSurvivalMap.stage_maps_inf[nCurrentStage][nStageIdx];
            // Codes of 10 or more also spawn pinkme once at a fixed point; subtracting 10 gives
            // the pool code, so 12 selects the hard pool.
            if (nCurSection >= 10)
            {
                Instantiate(pinkme, new Vector3(-2f, 1.1f, 0.12f), Quaternion.identity);
                nCurSection -= 10;
            }
            
            // Each branch picks an unused pattern: it re-rolls until it hits a 0 mark, marks that
            // entry -1, and clears all marks once every entry is used. With three patterns, three
            // sections use each once before the cycle restarts. The reset comes right after the
            // last mark, so the re-roll loop always has an unused entry to find.
            if (nCurSection == 0)
            {
                nRndE = UnityEngine.Random.Range(0, nArraySizeEasy);
                while (aCountEasy[nRndE] != 0)
                {
                    nRndE = UnityEngine.Random.Range(0, nArraySizeEasy);
                }
                
                aCountEasy[nRndE]--;
                if (++idx_easy >= nEasyLen)
                {
                    for (int j = 0; j < nEasyLen; j++)
                    {
                        aCountEasy[j] = 0;
                    }
                    idx_easy = 0;
                }
            }
            else if (nCurSection == 1)
            {
                nRndN = UnityEngine.Random.Range(0, nArraySizeNormal);
                while (aCountNormal[nRndN] != 0)
                {
                    nRndN = UnityEngine.Random.Range(0, nArraySizeNormal);
                }
                
                aCountNormal[nRndN]--;
                if (++idx_normal >= nNormalLen)
                {
                    for (int j = 0; j < nNormalLen; j++)
                    {
                        aCountNormal[j] = 0;
                    }
                    idx_normal = 0;
                }
            }
            else if (nCurSection == 2)
            {
                nRndH = UnityEngine.Random.Range(0, nArraySizeHard);
                while (aCountHard[nRndH] != 0)
                {
                    nRndH = UnityEngine.Random.Range(0, nArraySizeHard);
                }
                
                aCountHard[nRndH]--;
                if (++idx_hard >= nHardLen)
                {
                    for (int j = 0; j < nHardLen; j++)
                    {
                        aCountHard[j] = 0;
                    }
                    idx_hard = 0;
                }
            }
            else if (nCurSection == 3)
            {
                nRndC = UnityEngine.Random.Range(0, nArraySizeCrazy);
                while (aCountCrazy[nRndC] != 0)
                {
                    nRndC = UnityEngine.Random.Range(0, nArraySizeCrazy);
                }
                
                aCountCrazy[nRndC]--;
                if (++idx_crazy >= nCrazyLen)
                {
                    for (int j = 0; j < nCrazyLen; j++)
                    {
                        aCountCrazy[j] = 0;
                    }
                    idx_crazy = 0;
                }
            }
            else if (nCurSection == 4)
            {
                nRndBE = UnityEngine.Random.Range(0, nArraySizeBEasy);
                while (aCountBEasy[nRndBE] != 0)
                {
                    nRndBE = UnityEngine.Random.Range(0, nArraySizeBEasy);
                }
                
                aCountBEasy[nRndBE]--;
                if (++idx_beasy >= nBEasyLen)
                {
                    for (int j = 0; j < nBEasyLen; j++)
                    {
                        aCountBEasy[j] = 0;
                    }
                    idx_beasy = 0;
                }
            }
            else if (nCurSection == 5)
            {
                nRndBN = UnityEngine.Random.Range(0, nArraySizeBNormal);
                while (aCountBNormal[nRndBN] != 0)
                {
                    nRndBN = UnityEngine.Random.Range(0, nArraySizeBNormal);
                }
                
                aCountBNormal[nRndBN]--;
                if (++idx_bnormal >= nBNormalLen)
                {
                    for (int j = 0; j < nBNormalLen; j++)
                    {
                        aCountBNormal[j] = 0;
                    }
                    idx_bnormal = 0;
                }
            }
            else if (nCurSection == 6)
            {
                nRndBH = UnityEngine.Random.Range(0, nArraySizeBHard);
                while (aCountBHard[nRndBH] != 0)
                {
                    nRndBH = UnityEngine.Random.Range(0, nArraySizeBHard);
                }
                
                aCountBHard[nRndBH]--;
                if (++idx_bhard >= nBHardLen)
                {
                    for (int j = 0; j < nBHardLen; j++)
                    {
                        aCountBHard[j] = 0;
                    }
                    idx_bhard = 0;
                }
            }
            
            // The new section starts from its first column.
            idx = 0;
        }
        
        // Emits one column each time the timer passes cTime; the timer is zeroed rather than
        // reduced by cTime, so a long frame still yields only one column.
        if (!(nDeltaForCheckArray <= cTime))
        {
            nDeltaForCheckArray = 0;
            // Reads the same code as the section start, but strips the offset without spawning
            // pinkme again.
            nCurSection = hSurvivalMap.stage_maps_inf[nCurrentStage][nStageIdx];
            if (nCurSection >= 10)
            {
                nCurSection -= 10;
            }
            
            // i counts lanes upward from the lowest; pattern row 4 - i is read, so row 0 of a
            // pattern is the top lane.
            for (int i = 0; i < 5; i++)
            {
                if (nCurSection == 0)
                {
                    curObjType = hOrbs.section_easy[nRndE][4 - i][idx];
                }
                else if (nCurSection == 1)
                {
                    curObjType = hOrbs.section_normal[nRndN][4 - i][idx];
                }
                else if (nCurSection == 2)
                {
                    curObjType = hOrbs.section_hard[nRndH][4 - i][idx];
                }
                else if (nCurSection == 3)
                {
                    curObjType = hOrbs.section_crazy[nRndC][4 - i][idx];
                }
                else if (nCurSection == 4)
                {
                    curObjType = hOrbs.boss_easy[nRndBE][4 - i][idx];
                }
                else if (nCurSection == 5)
                {
                    curObjType = hOrbs.boss_medium[nRndBN][4 - i][idx];
                }
                else if (nCurSection == 6)
                {
                    curObjType = hOrbs.boss_hard[nRndBH][4 - i][idx];
                }
                
                // 0 marks an empty cell; codes without a branch below, such as 5 and 6, also spawn
                // nothing.
                if (curObjType > 0)
                {
                    // x comes from this object. y is a per-prefab base plus 0.24 per lane, and z
                    // works out to -(1 - 0.24 i) whatever the base. For a gold orb in lane 2, y =
                    // 0.1 + 0.48 = 0.58 and z = -(1 - 0.48) = -0.52; lane 0 gets z = -1 and lane 4
                    // gets z = -0.04.
                    position = trans.position;
                    if (curObjType == 1)
                    {
                        position.y = 0.1f + i * 0.24f;
                        position.z = -1 * (1f - (position.y - 0.1f));
                        Instantiate(gold_orb, position, Quaternion.identity);
                    }
                    else if (curObjType == 2)
                    {
                        position.y = 0.1f + i * 0.24f;
                        position.z = -1 * (1f - (position.y - 0.1f));
                        Instantiate(red_orb, position, Quaternion.identity);
                    }
                    else if (curObjType == 3)
                    {
                        // Type 3 picks its prefab by base stage: 4 gives aligator, 12 wolf, 16
                        // aligator_armor, and any other stage mole_lv1, each with its own height
                        // offset.
                        if (gVariables.stControl.getBaseStage() == 4)
                        {
                            position.y = -0.07f + i * 0.24f;
                            position.z = -1 * (1f - (position.y + 0.07f));
                            Instantiate(aligator, position, Quaternion.identity);
                        }
                        else if (gVariables.stControl.getBaseStage() == 12)
                        {
                            position.y = 0.05f + i * 0.24f;
                            position.z = -1 * (1f - (position.y - 0.05f));
                            Instantiate(wolf, position, Quaternion.identity);
                        }
                        else if (gVariables.stControl.getBaseStage() == 16)
                        {
                            position.y = -0.07f + i * 0.24f;
                            position.z = -1 * (1f - (position.y + 0.07f));
                            Instantiate(aligator_armor, position, Quaternion.identity);
                        }
                        else
                        {
                            position.y = -0.06f + i * 0.24f;
                            position.z = -1 * (1f - (position.y + 0.06f));
                            Instantiate(mole_lv1, position, Quaternion.identity);
                        }
                    }
                    else if (curObjType == 4)
                    {
                        // Type 4 spawns only on base stages 4, 12 and 16; on any other stage the
                        // cell stays empty.
                        if (gVariables.stControl.getBaseStage() == 4)
                        {
                            position.y = -0.07f + i * 0.24f;
                            position.z = -1 * (1f - (position.y + 0.07f));
                            Instantiate(aligator, position, Quaternion.identity);
                        }
                        else if (gVariables.stControl.getBaseStage() == 12)
                        {
                            position.y = 0.05f + i * 0.24f;
                            position.z = -1 * (1f - (position.y - 0.05f));
                            Instantiate(wolf, position, Quaternion.identity);
                        }
                        else if (gVariables.stControl.getBaseStage() == 16)
                        {
                            position.y = 0.05f + i * 0.24f;
                            position.z = -1 * (1f - (position.y - 0.05f));
                            Instantiate(wolf, position, Quaternion.identity);
                        }
                    }
                    else if (curObjType == 7)
                    {
                        // Type 7 spawns on every base stage except 8, using turtle_lv2 on base
                        // stage 16 and turtle elsewhere.
                        if (gVariables.stControl.getBaseStage() != 8)
                        {
                            position.y = -0.06f + i * 0.24f;
                            position.z = -1 * (1f - (position.y + 0.06f));
                            if (gVariables.stControl.getBaseStage() == 16)
                            {
                                Instantiate(turtle_lv2, position, Quaternion.identity);
                            }
                            else
                            {
                                Instantiate(turtle, position, Quaternion.identity);
                            }
                        }
                    }
                    else if (curObjType == 8)
                    {
                        // Types 8 to 14 take this object's rotation, while types 1 to 7 above use
                        // the identity rotation.
                        position.y = -0.55f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.55f));
                        Instantiate(lightkeeper, position, trans.rotation);
                    }
                    else if (curObjType == 9)
                    {
                        position.y = -0.552f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.552f));
                        Instantiate(slow, position, trans.rotation);
                    }
                    else if (curObjType == 10)
                    {
                        position.y = -0.01f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.01f));
                        Instantiate(magnet, position, trans.rotation);
                    }
                    else if (curObjType == 11)
                    {
                        position.y = -0.533f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.533f));
                        Instantiate(takeall, position, trans.rotation);
                    }
                    else if (curObjType == 12)
                    {
                        position.y = -0.535f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.535f));
                        Instantiate(invisible, position, trans.rotation);
                    }
                    else if (curObjType == 13)
                    {
                        position.y = -0.46f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.46f));
                        Instantiate(dash_orange, position, trans.rotation);
                    }
                    else if (curObjType == 14)
                    {
                        position.y = -0.46f + i * 0.24f;
                        position.z = -1 * (1f - (position.y + 0.46f));
                        Instantiate(dash_blue, position, trans.rotation);
                    }
                }
            }
            
            // Moves to the next column; once idx reaches nSectionSize, the section-start test
            // above fires on the next frame.
            idx++;
        }
    }
    /// <summary>
    /// Rebuilds spawn state for gVariables.currentStage: it zeroes both timers and all indices,
    /// resizes every pool's use marks, derives refreshTime and makes the initial pattern picks.
    /// </summary>
    public virtual void refreshMap()
    {
        nDeltaForRndArray = 0;
        nDeltaForCheckArray = 0;
        nTotalTime = hSurvivalMap.stages_inf[gVariables.currentStage];
        nPlayingTime = 0;
        nArraySizeEasy = hOrbs.section_easy.Length;
        nArraySizeNormal = hOrbs.section_normal.Length;
        nArraySizeHard = hOrbs.section_hard.Length;
        nArraySizeCrazy = hOrbs.section_crazy.Length;
        nArraySizeBEasy = hOrbs.boss_easy.Length;
        nArraySizeBNormal = hOrbs.boss_medium.Length;
        nArraySizeBHard = hOrbs.boss_hard.Length;
        // The column count comes from the first easy pattern only, and refreshTime follows from
        // it.
        nSectionSize = hOrbs.section_easy[0][0].Length;
        refreshTime = checkTime * nSectionSize;
        // The plan's first section uses one of these random picks, which is not marked as used.
        // Every later section picks again when it starts.
        nRndE = UnityEngine.Random.Range(0, nArraySizeEasy);
        nRndN = UnityEngine.Random.Range(0, nArraySizeNormal);
        nRndH = UnityEngine.Random.Range(0, nArraySizeHard);
        nRndC = UnityEngine.Random.Range(0, nArraySizeCrazy);
        nRndBE = UnityEngine.Random.Range(0, nArraySizeBEasy);
        nRndBN = UnityEngine.Random.Range(0, nArraySizeBNormal);
        nRndBH = UnityEngine.Random.Range(0, nArraySizeBHard);
        idx = 0;
        idx_easy = 0;
        idx_normal = 0;
        idx_hard = 0;
        idx_crazy = 0;
        idx_beasy = 0;
        idx_bnormal = 0;
        idx_bhard = 0;
        nStageIdx = 0;
        nMaxLength = ((nEasyLen <= nNormalLen) ? nNormalLen : nEasyLen);
        nMaxLength = ((nMaxLength <= nHardLen) ? nHardLen : nMaxLength);
        nMaxLength = ((nMaxLength <= nCrazyLen) ? nCrazyLen : nMaxLength);
        nMaxLength = ((nMaxLength <= nBNormalLen) ? nBNormalLen : nMaxLength);
        nMaxLength = ((nMaxLength <= nBEasyLen) ? nBEasyLen : nMaxLength);
        nMaxLength = ((nMaxLength <= nBHardLen) ? nBHardLen : nMaxLength);
        // New arrays start with every mark at 0, so all patterns count as unused after a rebuild.
        aCountEasy = new int[hOrbs.section_easy.Length];
        aCountNormal = new int[hOrbs.section_normal.Length];
        aCountHard = new int[hOrbs.section_hard.Length];
        aCountCrazy = new int[hOrbs.section_crazy.Length];
        aCountBEasy = new int[hOrbs.boss_easy.Length];
        aCountBNormal = new int[hOrbs.boss_medium.Length];
        aCountBHard = new int[hOrbs.boss_hard.Length];
        nEasyLen = aCountEasy.Length;
        nNormalLen = aCountNormal.Length;
        nHardLen = aCountHard.Length;
        nCrazyLen = aCountCrazy.Length;
        nBEasyLen = aCountBEasy.Length;
        nBNormalLen = aCountBNormal.Length;
        nBHardLen = aCountBHard.Length;
        for (int i = 0; i < nMaxLength; i++)
        {
            if (i < nEasyLen)
            {
                aCountEasy[i] = 0;
            }
            
            if (i < nNormalLen)
            {
                aCountNormal[i] = 0;
            }
            
            if (i < nHardLen)
            {
                aCountHard[i] = 0;
            }
            
            if (i < nCrazyLen)
            {
                aCountCrazy[i] = 0;
            }
            
            if (i < nBEasyLen)
            {
                aCountBEasy[i] = 0;
            }
            
            if (i < nBNormalLen)
            {
                aCountBNormal[i] = 0;
            }
            
            if (i < nBHardLen)
            {
                aCountBHard[i] = 0;
            }
        }
        
        // Recorded last; Update compares it with gVariables.currentStage to detect the next stage
        // change.
        nCurrentStage = gVariables.currentStage;
    }
    public respawnThings_inf()
    {
        checkTime = 0.1f;
    }
}
