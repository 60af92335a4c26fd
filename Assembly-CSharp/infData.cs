/*
 * A lazily created singleton holding six best-result values. On first GetInstance it loads them
 * from the PlayerPrefs key "Infinite Data", stored as six space-separated numbers, or starts them
 * all at 0 if the key is absent. Each setter assigns the value as given, with no comparison, and
 * rewrites the whole string.
 */
using System;

using UnityEngine;

[Serializable]
public class infData	{
	[NonSerialized]
	private static infData Instance = null;
	
	public int	maxScore;
	public float	maxDist;
	public int	maxLuna;
	public int	maxGoldCombo;
	public int	maxRedCombo;
	public float	maxGoldgonTime;
	
	private string		sTempString;
	private string[]	aTempString;
	
	/// <summary>
	/// Private, so only GetInstance creates it. The parse order here must match the order setData
	/// writes.
	/// </summary>
	private infData() {
		if(PlayerPrefs.HasKey("Infinite Data"))
		{
			sTempString = PlayerPrefs.GetString("Infinite Data");
			aTempString = sTempString.Split(' ');
			maxScore		=	int.Parse(aTempString[0]);
			maxDist			=	float.Parse(aTempString[1]);
			maxLuna			=	int.Parse(aTempString[2]);
			maxGoldCombo	=	int.Parse(aTempString[3]);
			maxRedCombo		=	int.Parse(aTempString[4]);
			maxGoldgonTime	=	float.Parse(aTempString[5]);
		}
		else
		{
			maxScore		=	0;
			maxDist			=	0;
			maxLuna			=	0;
			maxGoldCombo	=	0;
			maxRedCombo		=	0;
			maxGoldgonTime	=	0;
		}
	}
	
	public static infData GetInstance() {
		if (Instance == null)
			Instance = new infData();
			
		return Instance;
	}
	
	
	// 사용자 정의 함수
	
	public virtual int getMaxScore()
	{
		return maxScore;
	}
	
	public virtual void setMaxScore(int v)
	{
		maxScore = v;
		this.setData();
	}
	
	public virtual float getMaxDist()
	{
		return maxDist;
	}
	
	public virtual void setMaxDist(float v)
	{
		// Truncates to two decimals toward zero. For example, 3.14159 → 314.159 → 314 → 3.14, and
		// -1.239 → -1.23.
		maxDist = (int)( v * 100 ) / 100f;
		this.setData();
	}
	
	public virtual int getMaxLuna()
	{
		return maxLuna;
	}
	
	public virtual void setMaxLuna(int v)
	{
		maxLuna = v;
		this.setData();
	}
	
	public virtual int getMaxGoldCombo()
	{
		return maxGoldCombo;
	}
	
	public virtual void setMaxGoldCombo(int v)
	{
		maxGoldCombo = v;
		this.setData();
	}
	
	public virtual int getMaxRedCombo()
	{
		return maxRedCombo;
	}
	
	public virtual void setMaxRedCombo(int v)
	{
		maxRedCombo = v;
		this.setData();
	}
	
	public virtual float getMaxGoldgonTime()
	{
		return maxGoldgonTime;
	}
	
	public virtual void setMaxGoldgonTime(float v)
	{
		// The same two-decimal truncation as setMaxDist.
		maxGoldgonTime = (int)( v * 100 ) / 100f;
		this.setData();
	}
	
	/// <summary>
	/// The leading string.Empty makes every + a string concatenation, and the fields are joined by
	/// single spaces in the order the constructor parses them.
	/// </summary>
	private void setData()
	{
		sTempString	=	string.Empty + maxScore + " " +
						maxDist + " " +
						maxLuna + " " +
						maxGoldCombo + " " +
						maxRedCombo + " " +
						maxGoldgonTime;
		PlayerPrefs.SetString("Infinite Data",sTempString);
	}
}
