/*
 * Drives a three-phase end-of-run panel for survival mode from a shared static phase counter.
 * Phase 1 slides the panel in from x 2.5 to -0.67 and, on its first frame, fills either a friends
 * leaderboard layout or a personal-best layout. Phase 2 runs an optional slot-swap animation and a
 * five-second countdown, then restarts play, and phase 3 slides the panel back out and resets the
 * slots. Leaderboard rows are space-separated strings in TitleMain whose fields 1, 2 and 3 are
 * read as score, user id and name. The doMove value chosen in phase 1 tells phase 2 which pair of
 * slots to swap, and the ids written into id1, id2 and id3 are the ones doImageRequest fetches
 * pictures for.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SurvivalBreak : MonoBehaviour
{
	/// <summary>
	/// Phase counter shared through a static: 1 slide-in, 2 countdown, 3 slide-out; 0 or any other
	/// value leaves Update idle. Setting it to 1 starts the sequence, and Update advances it from
	/// there.
	/// </summary>
	public static int slideinPhase;
		
	public tk2dTextMesh CountTimer;
	public tk2dTextMesh TotalDist;
	public tk2dTextMesh RemainDist;
	public GameObject RemainDistCount;
	public GameObject RemainDistText;
	public GameObject BestScoreText;
	public GameObject YouHaveBeatenText;
	private Transform trans;
	private Vector3 pos;
	private bool slideoutPhase;
	/// <summary>
	/// Seconds elapsed in phase 2; cleared when the panel arrives and again when the countdown
	/// ends.
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// The larger of this run's score and the stored maximum, computed once per slide-in; it is the
	/// score compared against the leaderboard and shown for the player.
	/// </summary>
	private int curMaxScore;
	
	public GameObject activeSet;
	public GameObject inactiveSet;
	public GameObject set1;
	public Transform set1_Profile;
	public tk2dTextMesh set1_Name;
	public tk2dTextMesh set1_Score;
	public tk2dTextMesh set1_Rank;
	public GameObject set2;
	public Transform set2_Profile;
	public tk2dTextMesh set2_Name;
	public tk2dTextMesh set2_Score;
	public tk2dTextMesh set2_Rank;
	public GameObject set3;
	public Transform set3_Profile;
	public tk2dTextMesh set3_Name;
	public tk2dTextMesh set3_Score;
	public tk2dTextMesh set3_Rank;
	
	/// <summary>
	/// User ids for slots set1, set2 and set3, written during slide-in setup and read by
	/// doImageRequest to fetch each slot's picture.
	/// </summary>
	public string id1;
	public string id2;
	public string id3;
	/// <summary>
	/// Which slot swap phase 2 animates: 0 none, 1 set2 and set3 trade places (player from #2 to
	/// #1), 2 set1 and set2 trade places (player from #3 to #2).
	/// </summary>
	private int doMove;
	/// <summary>
	/// Leaderboard index the player's best score lands at, or the list length when no entry is
	/// beaten; -1 means not yet computed.
	/// </summary>
	private int curFBrank = -1;
	
	public Texture2D tempTexture_default;
	
	public Transform wOut;
	
	/// <summary>
	/// Transform.position returns a struct copy, so one coordinate is changed on a local copy and
	/// written back; SetZ does the same for depth, which is how layouts and slots are brought
	/// forward or pushed back.
	/// </summary>
	private static void SetX(Transform t, float x)
	{
		Vector3 p = t.position;
		p.x = x;
		t.position = p;
	}
	
	private static void SetZ(Transform t, float z)
	{
		Vector3 p = t.position;
		p.z = z;
		t.position = p;
	}
	
	public void Start()
	{
		// Caches the transform for Update and clears the timer and rank; slideinPhase is static
		// and is not reset here.
		trans = transform;
		deltaTime = 0;
		curFBrank = -1;
	}
	
	public void Update()
	{
		// Position is read once per frame, and the phase-1 branches compare against this snapshot
		// rather than the position after this frame's move.
		pos = trans.position;
		switch(slideinPhase)
		{
			// slide-In Effect
			case 1:
				// Cleared on every frame of the slide-in.
				gVariables.isNearDeath = false;
				// Exact equality only holds while the panel rests at 2.5, where phase 3 clamps it;
				// the step on the next line moves it off, so the setup below runs once per
				// slide-in.
				if(pos.x == 2.5f)
				{
					SetX(trans, trans.position.x - Time.deltaTime * 3);
					// Run score is truncated distance times score rate plus bonus. Example: stored
					// max 900 with run 640 gives 900; run 1200 gives 1200.
					curMaxScore = ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints <= gVariables.infD.getMaxScore()) ? gVariables.infD.getMaxScore() : (int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints;
					// FB Login Success
					if(FacebookAndroid.isSessionValid() && TitleMain.FBrankStringLength != 1)
					{
						// Any exception in here, such as a missing field or an index past the
						// list, drops to the catch, which shows the personal-best layout instead.
						// A list of exactly one entry never enters this block.
						try
						{
							// activeSet at z 0 and inactiveSet at z 5 put the leaderboard layout
							// in front; the arrival branch later checks inactiveSet's z to know
							// which layout was chosen.
							SetZ(activeSet.transform, 0);
							SetZ(inactiveSet.transform, 5);
							// Profile images start as the default texture until doImageRequest
							// replaces them.
							set1_Profile.renderer.material.mainTexture = tempTexture_default;
							set2_Profile.renderer.material.mainTexture = tempTexture_default;
							set3_Profile.renderer.material.mainTexture = tempTexture_default;
							curFBrank = -1;
							// Walks the list from the top and stops at the first entry scoring
							// below curMaxScore or at the player's own entry. Example: scores 900,
							// 700, 400 with curMaxScore 750 give curFBrank 1.
							for(int i = 0; i < TitleMain.FBrankStringLength; i++)
							{
								if(curMaxScore > int.Parse(TitleMain.FBrankString[i].Split(" "[0])[1]))
								{
									curFBrank = i;
									break;
								}
								else if(FBdata.userId == TitleMain.FBrankString[i].Split(" "[0])[2])
								{
									curFBrank = i;
									break;
								}
							}
							
							// With no entry beaten and no own entry found, the player is placed
							// just past the end; with 5 entries curFBrank becomes 5.
							if(curFBrank == -1)
								curFBrank = TitleMain.FBrankStringLength;
							
							// Survival Rank : 1
							if(TitleMain.FBmyRank == 0)
							{
								// Player already held rank 0: the player sits in set3 as #1, and
								// the next two other entries fill #2 and #3, skipping the player's
								// own entry wherever it appears among the first three.
								SetZ(set3.transform, -2);
								isBestScore();
								
								if(FBdata.userId == TitleMain.FBrankString[0].Split(" "[0])[2])
								{
									id2 = TitleMain.FBrankString[1].Split(" "[0])[2];
									set2_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
									set2_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
									set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set2_Rank.text = "#2";
									
									// With fewer than three entries there is no #3, so set1 goes
									// to z 1 instead of being brought forward to -2.
									if(TitleMain.FBrankStringLength < 3)
									{
										SetZ(set1.transform, 1);
									}
									else
									{
										SetZ(set1.transform, -2);
										id1 = TitleMain.FBrankString[2].Split(" "[0])[2];
										
										set1_Name.text = TitleMain.FBrankString[2].Split(" "[0])[3];
										set1_Name.Commit();
										
										set1_Score.text = TitleMain.FBrankString[2].Split(" "[0])[1];
										set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set1_Score.Commit();
										
										set1_Rank.text = "#3";
										set1_Rank.Commit();
									}
								}
								else
								{
									id2 = TitleMain.FBrankString[0].Split(" "[0])[2];
									set2_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
									set2_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
									set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set2_Rank.text = "#2";
									
									if(TitleMain.FBrankStringLength < 3)
									{
										SetZ(set1.transform, 1);
									}
									else
									{
										SetZ(set1.transform, -2);
										
										if(FBdata.userId == TitleMain.FBrankString[1].Split(" "[0])[2])
										{
											id1 = TitleMain.FBrankString[2].Split(" "[0])[2];
											set1_Name.text = TitleMain.FBrankString[2].Split(" "[0])[3];
											set1_Name.Commit();
											set1_Score.text = TitleMain.FBrankString[2].Split(" "[0])[1];
											set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
											set1_Score.Commit();
											set1_Rank.text = "#3";
											set1_Rank.Commit();
										}
										else
										{
											id1 = TitleMain.FBrankString[1].Split(" "[0])[2];
											set1_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
											set1_Name.Commit();
											set1_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
											set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
											set1_Score.Commit();
											set1_Rank.text = "#3";
											set1_Rank.Commit();
										}
									}
								}
								
								// The player's slot shows curMaxScore in its own tint, distinct
								// from the colour used for other entries.
								id3 = FBdata.userId;
								set3_Name.text = FBdata.userName;
								set3_Score.text = curMaxScore.ToString();
								set3_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
								set3_Rank.text = "#1";
								
								// Already first, so nothing swaps.
								doMove = 0;
							}
							else if (TitleMain.FBrankStringLength == 2)
							{
								// Two-entry list where the player was #2: set1 stays back, entry 0
								// is #1 in set3, and the player is #2 in set2.
								if(TitleMain.FBmyRank == 1)
								{
									SetZ(set1.transform, 1);
									id2 = FBdata.userId;
									set2_Name.text = FBdata.userName;
									set2_Score.text = curMaxScore.ToString();
									set2_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set2_Rank.text = "#2";
									
									id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
									set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
									set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
									set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set3_Rank.text = "#1";
									
									// The beaten check uses curMaxScore, while the gap shown uses
									// only this run's score. Example: entry 0 at 500 and a run
									// score of 320 show 180 remaining.
									if(curMaxScore > int.Parse(TitleMain.FBrankString[0].Split(" "[0])[1]))
									{
										haveBeaten();
										doMove = 1;
									}
									else
									{
										needToBeat(int.Parse(TitleMain.FBrankString[0].Split(" "[0])[1]) - ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints));
										doMove = 0;
									}
								}
								else
								{
									// Any other previous rank with two entries shows the player as
									// #1 and entry 1 as #2.
									id3 = FBdata.userId;
									set3_Name.text = FBdata.userName;
									set3_Score.text = curMaxScore.ToString();
									set3_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set3_Rank.text = "#1";
									
									id2 = TitleMain.FBrankString[1].Split(" "[0])[2];
									set2_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
									set2_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
									set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set2_Rank.text = "#2";
									
									isBestScore();
									
									doMove = 0;
								}
							}
							else
							{
								// Three or more entries: all three slots are brought forward.
								SetZ(set1.transform, -2);
								SetZ(set3.transform, -2);
								// Player was #2: entry 0 stays #1 in set3, the first other entry
								// after it becomes #3 in set1, and the player is #2 with the same
								// beat-or-gap check as the two-entry case.
								if(TitleMain.FBmyRank == 1)
								{
									if(FBdata.userId != TitleMain.FBrankString[1].Split(" "[0])[2])
									{
										id1 = TitleMain.FBrankString[1].Split(" "[0])[2];
										set1_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
										set1_Name.Commit();
										set1_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
										set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set1_Score.Commit();
										set1_Rank.text = "#3";
										set1_Rank.Commit();
										
										id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
										set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
										set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
										set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set3_Rank.text = "#1";
									}
									else
									{
										id1 = TitleMain.FBrankString[2].Split(" "[0])[2];
										set1_Name.text = TitleMain.FBrankString[2].Split(" "[0])[3];
										set1_Name.Commit();
										set1_Score.text = TitleMain.FBrankString[2].Split(" "[0])[1];
										set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set1_Score.Commit();
										set1_Rank.text = "#3";
										set1_Rank.Commit();
										
										id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
										set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
										set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
										set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set3_Rank.text = "#1";
									}
									
									id2 = FBdata.userId;
									set2_Name.text = FBdata.userName;
									set2_Score.text = curMaxScore.ToString();
									set2_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set2_Rank.text = "#2";
									
									if(curMaxScore > int.Parse(TitleMain.FBrankString[0].Split(" "[0])[1]))
									{
										haveBeaten();
										doMove = 1;
									}
									else
									{
										needToBeat(int.Parse(TitleMain.FBrankString[0].Split(" "[0])[1]) - ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints));
										doMove = 0;
									}
								}
								else if(curFBrank == 0)
								{
									// Player was below #2 and now tops the list: shown first as #2
									// in set2 with entry 0 in set3, then doMove 1 slides the
									// player into the #1 slot.
									haveBeaten();
									
									if(FBdata.userId != TitleMain.FBrankString[1].Split(" "[0])[2])
									{
										id1 = TitleMain.FBrankString[1].Split(" "[0])[2];
										set1_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
										set1_Name.Commit();
										set1_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
										set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set1_Score.Commit();
										set1_Rank.text = "#3";
										set1_Rank.Commit();
									}
									else
									{
										id1 = TitleMain.FBrankString[2].Split(" "[0])[2];
										set1_Name.text = TitleMain.FBrankString[2].Split(" "[0])[3];
										set1_Name.Commit();
										set1_Score.text = TitleMain.FBrankString[2].Split(" "[0])[1];
										set1_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set1_Score.Commit();
										set1_Rank.text = "#3";
										set1_Rank.Commit();
									}
									
									id2 = FBdata.userId;
									set2_Name.text = FBdata.userName;
									set2_Score.text = curMaxScore.ToString();
									set2_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set2_Rank.text = "#2";
									
									
									id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
									set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
									set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
									set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set3_Rank.text = "#1";
									
									doMove = 1;
								}
								else if(curFBrank == 1)
								{
									// Player now lands at index 1: the entry at index 1, or index
									// 2 when index 1 is the player's own, is #2, and the player
									// starts in set1 as #3 before doMove 2 lifts them to #2.
									if(FBdata.userId != TitleMain.FBrankString[1].Split(" "[0])[2])
									{
										id2 = TitleMain.FBrankString[1].Split(" "[0])[2];
										set2_Name.text = TitleMain.FBrankString[1].Split(" "[0])[3];
										set2_Score.text = TitleMain.FBrankString[1].Split(" "[0])[1];
										set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set2_Rank.text = "#2";
										
										id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
										set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
										set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
										set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set3_Rank.text = "#1";
									}
									else
									{
										id2 = TitleMain.FBrankString[2].Split(" "[0])[2];
										set2_Name.text = TitleMain.FBrankString[2].Split(" "[0])[3];
										set2_Score.text = TitleMain.FBrankString[2].Split(" "[0])[1];
										set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set2_Rank.text = "#2";
										
										id3 = TitleMain.FBrankString[0].Split(" "[0])[2];
										set3_Name.text = TitleMain.FBrankString[0].Split(" "[0])[3];
										set3_Score.text = TitleMain.FBrankString[0].Split(" "[0])[1];
										set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
										set3_Rank.text = "#1";
									}
									
									id1 = FBdata.userId;
									set1_Name.text = FBdata.userName;
									set1_Name.Commit();
									set1_Score.text = curMaxScore.ToString();
									set1_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set1_Score.Commit();
									set1_Rank.text = "#3";
									set1_Rank.Commit();
									
									haveBeaten();
									
									// GO
									doMove = 2;
								}
								else
								{
									// curFBrank of 2 or more: only the window around the player is
									// shown, with no animation. A rank below the old FBmyRank
									// counts as beaten; otherwise the gap to the entry just above
									// is shown.
									if(curFBrank < TitleMain.FBmyRank)
									{
										haveBeaten();
										// The slots below already show the new rank, so none moves.
										doMove = 0;
									}
									else
									{
										needToBeat(int.Parse(TitleMain.FBrankString[curFBrank - 1].Split(" "[0])[1]) - ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints));
										doMove = 0;
									}
									
									// Ranks are numbered from the index. Example: curFBrank 4
									// shows the player as #5, entry 3 as #4 in set2 and entry 2 as
									// #3 in set3.
									id1 = FBdata.userId;
									set1_Name.text = FBdata.userName;
									set1_Name.Commit();
									set1_Score.text = curMaxScore.ToString();
									set1_Score.color = new Color(0.9843f, 0.6353f, 0.5725f);
									set1_Score.Commit();
									set1_Rank.text = "#" + (curFBrank+1);
									set1_Rank.Commit();
									
									id2 = TitleMain.FBrankString[curFBrank-1].Split(" "[0])[2];
									set2_Name.text = TitleMain.FBrankString[curFBrank-1].Split(" "[0])[3];
									set2_Score.text = TitleMain.FBrankString[curFBrank-1].Split(" "[0])[1];
									set2_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set2_Rank.text = "#" + (curFBrank);
									
									id3 = TitleMain.FBrankString[curFBrank-2].Split(" "[0])[2];
									set3_Name.text = TitleMain.FBrankString[curFBrank-2].Split(" "[0])[3];
									set3_Score.text = TitleMain.FBrankString[curFBrank-2].Split(" "[0])[1];
									set3_Score.color = new Color(0.9608f, 0.9137f, 0.6627f);
									set3_Rank.text = "#" + (curFBrank-1);
								}
							}
							
							// set1 texts were committed as they were set in each branch, so only
							// set2 and set3 are committed here.
							set2_Name.Commit();
							set2_Score.Commit();
							set2_Rank.Commit();
							set3_Name.Commit();
							set3_Score.Commit();
							set3_Rank.Commit();
							
							// Keeps the lower of the old and new rank so later slide-ins compare
							// against it; this is skipped when an exception was thrown above.
							TitleMain.FBmyRank = (TitleMain.FBmyRank > curFBrank ? curFBrank : TitleMain.FBmyRank);
							
							// Starts the picture downloads only after id1, id2 and id3 have been
							// written for this layout.
							StartCoroutine(doImageRequest());
						}
						catch(Exception)
						{
							// Exception fallback: puts the personal-best layout in front, which
							// the arrival branch below then fills.
							SetZ(activeSet.transform, 5);
							SetZ(inactiveSet.transform, 0);
						}
					}
					else
					{
						SetZ(activeSet.transform, 5);
						SetZ(inactiveSet.transform, 0);
					}
				}
				else if(pos.x <= -0.67f )
		    	{
					// Clamps the overshoot to the resting x and starts the countdown timer from
					// zero.
					SetX(trans, -0.67f);
					deltaTime = 0;
					// Not FB Login, or no ranking shown: the personal-best layout is in front (z 0)
			    	if(inactiveSet.transform.position.z == 0)
					{
						// Example: stored max 1000 with run 640 shows 1000 as the total and 360
						// remaining; run 1200 shows 1200 with the best-score text.
						if((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints > gVariables.infD.getMaxScore())
						{
							TotalDist.text = "" + ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints);
							
							RemainDistCount.SetActive(false);
							RemainDistText.SetActive(false);
							BestScoreText.SetActive(true);
							YouHaveBeatenText.SetActive(false);
							
						}		
						else
						{
							RemainDistCount.SetActive(true);
							RemainDistText.SetActive(true);
							BestScoreText.SetActive(false);
							TotalDist.text = "" + gVariables.infD.getMaxScore();
							RemainDist.text = "" + (gVariables.infD.getMaxScore() - ((int)(gVariables.gTotalDist_inf * gVariables.gDistanceScorePerSec) + gVariables.gBonusPoints));
							RemainDist.Commit();
							
							YouHaveBeatenText.SetActive(false);
						}
						
						TotalDist.Commit();
					}
					
					// Advances to phase 2 on the same frame the panel arrives.
					slideinPhase++;
			    }
	    		else
	    		{
					// Still travelling: moves left at 3 units per second until it reaches or
					// passes -0.67.
					SetX(trans, trans.position.x - Time.deltaTime * 3);
				}
			break;
				
			case 2:
				// Slots move at 0.5 units per second, so the 0.61 gap between neighbouring slots
				// takes about 1.2 seconds, inside the five-second countdown.
				deltaTime += Time.deltaTime;
				if(doMove == 2)
				{
					// Steps set1 right and set2 left until set1 would reach -0.06, then snaps both
					// to each other's start places; these targets equal the reset x values 2.5,
					// 3.11 and 3.72 minus 3.17, the panel's travel. Rank labels are swapped once
					// the slots land and rewritten each frame after that.
					if(set1.transform.position.x + 0.5f * Time.deltaTime < -0.06f)
					{
						SetX(set1.transform, set1.transform.position.x + 0.5f * Time.deltaTime);
						SetX(set2.transform, set2.transform.position.x - 0.5f * Time.deltaTime);
					}
					else
					{
						SetX(set1.transform, -0.06f);
						SetX(set2.transform, -0.67f);
						
						set1_Rank.text = "#2";
						set1_Rank.Commit();
						set2_Rank.text = "#3";
						set2_Rank.Commit();
					}
				}
				else if(doMove == 1)
				{
					// Same swap for set2 and set3, ending with the player's slot at 0.55 as #1 and
					// the former leader at -0.06 as #2.
					if(set2.transform.position.x + 0.5f * Time.deltaTime < 0.55f)
					{
						SetX(set2.transform, set2.transform.position.x + 0.5f * Time.deltaTime);
						SetX(set3.transform, set3.transform.position.x - 0.5f * Time.deltaTime);
					}
					else
					{
						SetX(set2.transform, 0.55f);
						SetX(set3.transform, -0.06f);
						
						set2_Rank.text = "#1";
						set2_Rank.Commit();
						set3_Rank.text = "#2";
						set3_Rank.Commit();
					}
				}
				
				// deltaTime is reset on arrival, so the countdown runs five seconds. Truncating 6
				// minus elapsed shows 5 down to 1.
				if(5 - deltaTime > 0)
				{
					CountTimer.text = "" + (int)(6 - (deltaTime));
					CountTimer.Commit();
				}
				else
				{
					// When the countdown ends the timer is cleared, phase 3 begins and play
					// restarts through gVariables.replayGame; SurvivalRefresh.alpha and wOut's
					// depth are set in the same frame.
					deltaTime = 0;
					slideinPhase++;
					gVariables.replayGame();
		    		SurvivalRefresh.alpha = 1;
					SetZ(wOut, -9.5f);
				}
			break;
			
			case 3:
				// Slides back right at 3 units per second, about a second for the 3.17 return,
				// then clamps to exactly 2.5 so the next slide-in's equality check matches.
				if(pos.x < 2.5f)
				{
					SetX(trans, trans.position.x + Time.deltaTime * 3);
			    }
				else
				{    
					SetX(trans, 2.5f);
					// Going idle resets the three slots to their start x so the next swap begins
					// from known places, and releases the overlay lock.
					slideinPhase = 0;
					SetX(set1.transform, 2.5f);
					SetX(set2.transform, 3.11f);
					SetX(set3.transform, 3.72f);
		   			ControlOverlay.lockOverlay = false;
	    		}
			break;
		}
	}
	
	/// <summary>
	/// Downloads the three profile pictures one after another, each waiting for the previous one to
	/// finish. Each URL is built when its turn comes, so it uses the id value at that moment. A
	/// fresh 100x100 RGB24 texture receives the image, which LoadImageIntoTexture may resize; a
	/// result 8 pixels tall is replaced by the default texture.
	/// </summary>
	public IEnumerator doImageRequest()
	{
		WWW imageRequest1 = new WWW("http://graph.facebook.com/" + id1 + "/picture");
		yield return imageRequest1;
		set1_Profile.renderer.material.mainTexture = new Texture2D(100,100, TextureFormat.RGB24, false);
		imageRequest1.LoadImageIntoTexture((Texture2D)set1_Profile.renderer.material.mainTexture);
		
		if(set1_Profile.renderer.material.mainTexture.height == 8)
			set1_Profile.renderer.material.mainTexture = tempTexture_default;
		    
		WWW imageRequest2 = new WWW("http://graph.facebook.com/" + id2 + "/picture");
		yield return imageRequest2;
		set2_Profile.renderer.material.mainTexture = new Texture2D(100,100, TextureFormat.RGB24, false);
		imageRequest2.LoadImageIntoTexture((Texture2D)set2_Profile.renderer.material.mainTexture);
		
		if(set2_Profile.renderer.material.mainTexture.height == 8)
			set2_Profile.renderer.material.mainTexture = tempTexture_default;
		
		WWW imageRequest3 = new WWW("http://graph.facebook.com/" + id3 + "/picture");
		yield return imageRequest3;
		set3_Profile.renderer.material.mainTexture = new Texture2D(100,100, TextureFormat.RGB24, false);
		imageRequest3.LoadImageIntoTexture((Texture2D)set3_Profile.renderer.material.mainTexture);
		
		if(set3_Profile.renderer.material.mainTexture.height == 8)
			set3_Profile.renderer.material.mainTexture = tempTexture_default;
	}
	
	/// <summary>
	/// Headline state when the player holds the top score: only the best-score text shows and the
	/// remaining count is cleared. needToBeat and haveBeaten set the same four objects, so
	/// whichever runs last decides what shows.
	/// </summary>
	public void isBestScore()
	{
		YouHaveBeatenText.SetActive(false);
		BestScoreText.SetActive(true);
		RemainDistText.SetActive(false);
		RemainDist.text = "";
		RemainDist.Commit();
		RemainDistCount.SetActive(false);
	}
	
	/// <summary>
	/// Shows the points-remaining text with the gap exactly as passed, even if zero or negative.
	/// </summary>
	public void needToBeat(int score)
	{
		YouHaveBeatenText.SetActive(false);
		BestScoreText.SetActive(false);
		RemainDistText.SetActive(true);
		RemainDistCount.SetActive(true);
		RemainDist.text = "" + score;
		RemainDist.Commit();
	}
	
	/// <summary>
	/// Shows only the beaten text and clears the remaining count.
	/// </summary>
	public void haveBeaten()
	{
		YouHaveBeatenText.SetActive(true);
		BestScoreText.SetActive(false);
		RemainDistText.SetActive(false);
		RemainDist.text = "";
		RemainDist.Commit();
		RemainDistCount.SetActive(false);
	}
}
