using UnityEngine;

public class ClickToPlaySurvival : MonoBehaviour {
    public int targetSfx;
    static public int targetSfxStatic;
    
    /// <summary>
    /// Starts a survival run from its first stage; scene 4 is the survival stage.
    /// </summary>
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        gVariables.stControl.setIsSurvival(true);
        gVariables.stControl.setCurStage(0);
        gVariables.stControl.setBaseStage(0);
        gVariables.currentStage = gVariables.baseStage = 0;
        gVariables.isTutorial = false;
        Application.LoadLevel(4);
			
    }

}
