/*
 * On click, plays the optional sound, then opens Unity's Social achievements or leaderboard UI
 * depending on type; any other type string opens nothing.
 */
using UnityEngine;

public class ClickToGameCenter : MonoBehaviour {
    public int targetSfx;
    static public int targetSfxStatic;
    public string type;
    
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        if( type == "achievement" )
            Social.ShowAchievementsUI();
        else if( type == "leaderboard" )
            Social.ShowLeaderboardUI();
			
    }

}
