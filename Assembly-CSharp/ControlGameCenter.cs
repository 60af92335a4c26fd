/*
 * Tracks which achievements are unlocked in a shared static table of id/flag pairs, saves that
 * table to PlayerPrefs as space-separated flags, and syncs it with the Social platform. Start asks
 * for authentication and at once loads the saved flags. The platform's completed achievements are
 * merged in later, once authentication succeeds. reportAchievement raises a flag once, saves the
 * table and reports 100% progress; reportScore posts to a single leaderboard. All state is static,
 * so every instance works on the same table.
 */
using UnityEngine;

public class ControlGameCenter : MonoBehaviour {
	/// <summary>
	/// Each entry is {id, flag}, where 0 means locked and 1 unlocked; storeAchievement and
	/// getAchievement match flags by position, so reordering entries shifts saved data.
	/// </summary>
	[System.NonSerialized]
	public static object[][] achievementMap = new object[][] {
		new object[] {"achievement_01", 0}, new object[] {"achievement_02", 0}, new object[] {"achievement_03", 0},
		new object[] {"achievement_04", 0}, new object[] {"achievement_05", 0}, new object[] {"achievement_06", 0},
		new object[] {"achievement_07", 0}, new object[] {"achievement_08", 0}, new object[] {"achievement_09", 0},
		new object[] {"achievement_10", 0}, new object[] {"achievement_11", 0}, new object[] {"achievement_12", 0},
		new object[] {"achievement_13", 0}, new object[] {"achievement_14", 0}, new object[] {"achievement_15", 0},
		new object[] {"achievement_16", 0}, new object[] {"achievement_17", 0}, new object[] {"achievement_18", 0},
		new object[] {"achievement_19", 0}, new object[] {"achievement_20", 0}, new object[] {"achievement_21", 0},
		new object[] {"achievement_22", 0}, new object[] {"achievement_23", 0}, new object[] {"achievement_24", 0},
		new object[] {"achievement_25", 0}, new object[] {"achievement_26", 0}, new object[] {"achievement_27", 0},
		new object[] {"achievement_28", 0}, new object[] {"achievement_29", 0}, new object[] {"achievement_30", 0},
		new object[] {"achievement_31", 0}, new object[] {"achievement_32", 0}, new object[] {"achievement_33", 0}
	};
	
	[System.NonSerialized]
	public static string sTempString;
	[System.NonSerialized]
	public static string[] aTempString;
	
	// Use this for initialization
	void Start () {
		// Authentication completes asynchronously, so getAchievement below normally runs first;
		// platform results then only raise flags to 1.
		Social.localUser.Authenticate(ProcessAuthentication);
		getAchievement();
	}
	
	public static void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			// Request loaded achievements, and register a callback for processing them
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	// This function gets called when the LoadAchievement call completes
	public static void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
		{
			for (var i = 0; i < achievements.Length; i++) {
				for (var j = 0; j < achievementMap.Length; j++) 
				{
					// object.Equals compares the boxed string by value; platform ids missing from
					// the table are skipped.
					if (object.Equals(achievementMap[j][0], achievements[i].id)) 
					{
						if (achievements[i].completed) achievementMap[j][1] = 1;
						break;
					}
				}
			}
		}
	}
	
	public static void reportAchievement(string item) 
	{
		for (var i = 0; i < achievementMap.Length; i++) 
		{
			if (object.Equals(achievementMap[i][0], item)) 
			{
				// Convert.ToBoolean treats 0 as false and any other int as true, so an already
				// unlocked item is neither saved nor reported again.
				if (!System.Convert.ToBoolean(achievementMap[i][1])) 
				{
					achievementMap[i][1] = 1;
					// Saving before the report keeps the unlock even if the report callback later
					// signals failure.
					storeAchievement();
					
					// Progress is a percentage, so 100 marks the achievement complete.
					Social.ReportProgress(item, 100, OnProgressReported);
				}
				break;
			}
		}
	}
	
	public static void storeAchievement() {
		// With 33 entries this builds e.g. "1 0 0 … 0": 33 flags joined by single spaces, no
		// trailing space.
		sTempString = "";
		for (var i = 0; i < achievementMap.Length; i++) 
		{
			sTempString = sTempString + "" + achievementMap[i][1];
			if (i < achievementMap.Length - 1) sTempString = sTempString + " ";
		}
		PlayerPrefs.SetString("Achievement Data",sTempString);
	}
	
	public static void getAchievement() {
		if (PlayerPrefs.HasKey("Achievement Data")) {
			sTempString = PlayerPrefs.GetString("Achievement Data");
			// " "[0] is the space character, selecting the char overload of Split; "1 0 1" becomes
			// ["1","0","1"].
			aTempString = sTempString.Split(" "[0]);
			// Bounded by both lengths, so a shorter saved string leaves later flags unchanged and
			// extra values are ignored; a non-numeric token makes int.Parse throw.
			for (var i = 0; i < achievementMap.Length && i < aTempString.Length; i++) {
				achievementMap[i][1] = int.Parse(aTempString[i]);
			}
		}
	}
	
	public static void reportScore(int score) {
	    Social.ReportScore(score, "leaderboard_01", scoreReported);
    }
    
    public static void scoreReported(bool success) {
	    if (success) Debug.Log("reported");
	    else Debug.Log("Failed to report");
    }
	
	private static void OnProgressReported(bool result) {
		if (result) {
			Debug.Log("Successfully reported achievement progress");
		}
		else {
			Debug.Log("Failed to report achievement");
		}
	}
}
