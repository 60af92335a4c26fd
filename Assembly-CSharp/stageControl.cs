/*
 * A lazily created singleton holding stage state, all zero or false at first. SaveMe caches it in
 * gVariables.stControl, reads the current stage and survival flag from it, and clears survival on
 * retry. The setters assign plainly, with no range checks and no persistence.
 */
using System;

using UnityEngine;

[Serializable]
public class stageControl	{
	[NonSerialized]
	private static stageControl Instance = null;
	
	public int	currentStage;
	public int	baseStage;
	public int	isCleared;
	public int	curScore;
	public int	curLuna;
	/// <summary>
	/// In SaveMe, true caps saves per run and makes a timeout end in GAME OVER.
	/// </summary>
	public bool	isSurvival;
	
	private stageControl() {
		currentStage	= 0;
		baseStage		= 0;
		isCleared 		= 0;
		curScore 		= 0;
		curLuna 		= 0;
		isSurvival 		= false;
	}
	
	public static stageControl GetInstance() {
		if (Instance == null)
			Instance = new stageControl();
			
		return Instance;
	}
	
	
	// 사용자 정의 함수
	
	public virtual int getCurStage()
	{
		return currentStage;
	}
	
	public virtual void setCurStage(int stage)
	{
		currentStage = stage;
	}
	
	public virtual int getBaseStage()
	{
		return baseStage;
	}
	
	public virtual void setBaseStage(int stage)
	{
		baseStage = stage;
	}
	
	public virtual int getIsCleared()
	{
		return isCleared;
	}
	
	public virtual void setIsCleared(int flag)
	{
		isCleared = flag;
	}
	
	public virtual int getCurScore()
	{
		return curScore;
	}
	
	public virtual void setCurScore(int score)
	{
		curScore = score;
	}
	
	public virtual int getCurLuna()
	{
		return curLuna;
	}
	
	public virtual void setCurLuna(int luna)
	{
		curLuna = luna;
	}
	
	public virtual bool getIsSurvival()
	{
		return isSurvival;
	}
	
	public virtual void setIsSurvival(bool flag)
	{
		isSurvival = flag;
	}
}
