using UnityEngine;

public class ClickToPlayStage : MonoBehaviour {
    public int targetSfx;
    static public int targetSfxStatic;
    
    /// <summary>
    /// Plays the stage chosen in menu 3 (already in stControl) through the opening cutscene,
    /// which goes on to the tutorial or the stage.
    /// </summary>
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        gVariables.stControl.setIsSurvival(false);
        gVariables.isTutorial = false;
        Application.LoadLevel(1);
			
    }

}
