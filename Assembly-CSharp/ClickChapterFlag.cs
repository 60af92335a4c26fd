/*
 * On click, switches TitleMain to menu 3, makes baseStage both the base and the current stage,
 * resets the cleared result and the selected item, and plays an optional sound.
 */
using UnityEngine;

public class ClickChapterFlag : MonoBehaviour {
    public int baseStage;
    public int targetSfx;
    static public int targetSfxStatic;
    

                
    public virtual void OnClick () {
    
    	TitleMain.curMenu = 3;
    	
    	gVariables.stControl.setBaseStage(baseStage);
    	gVariables.resultD.setCleared(0);
    	
    	if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        
        gVariables.stControl.setCurStage(baseStage);
        StageMenu.targetItemBtn = 0;
			
    }

}
