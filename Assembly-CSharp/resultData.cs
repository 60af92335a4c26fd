/*
 * A lazily created singleton holding score, lunas, cleared and deathType, all 0 on creation. The
 * setters only assign and nothing is persisted, so the values last only while the static Instance
 * does.
 */
using System;

using UnityEngine;

[Serializable]
public class resultData	{
	[NonSerialized]
	private static resultData Instance = null;
	
	public int	score;
	public int	lunas;
	public int	cleared;
	public int	deathType;
	
	private resultData() {
		score		=	0;
		lunas		=	0;
		cleared		=	0;
		deathType	=	0;
	}
	
	public static resultData GetInstance() {
		if (Instance == null)
			Instance = new resultData();
		
		return Instance;
	}
	
	
	// 사용자 정의 함수
	
	public virtual int getScore()
	{
		return score;
	}
	
	public virtual void setScore(int v)
	{
		score = v;
	}
	
	public virtual int getLunas()
	{
		return lunas;
	}
	
	public virtual void setLunas(int v)
	{
		lunas = v;
	}
	
	public virtual int getCleared()
	{
		return cleared;
	}
	
	public virtual void setCleared(int v)
	{
		cleared = v;
	}
	
	public virtual int getDeathType()
	{
		return deathType;
	}
	
	public virtual void setDeathType(int v)
	{
		deathType = v;
	}
}
