/*
 * Clears the bonus label once the FacebookFirstLogin key exists. On click, it plays the optional
 * sound, sets loginFlag and then starts a login through ClickToLogInNOut.
 */
using UnityEngine;

public class ClickToLogInFacebook : MonoBehaviour {
    public UILabel lunaLabel;
    public UILabel BonusLabel;
    public int targetSfx;
    static public int targetSfxStatic;
    
    public virtual void Awake () {
    	if(PlayerPrefs.HasKey("FacebookFirstLogin")==false){
	
		}else BonusLabel.text = string.Empty;
    }

	
    public virtual void OnClick () {
		if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
		ClickToLogInNOut.loginFlag = true;
		ClickToLogInNOut.doLogin();
    }
}
