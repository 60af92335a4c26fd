/*
 * On click, plays the optional sound (skipped when targetSfx is 0) and records itemNum as
 * TitleMain's selected item button.
 */
using UnityEngine;

public class ClickItem : MonoBehaviour {
    public int itemNum;
    public int targetSfx;
    static public int targetSfxStatic;
    

                
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        TitleMain.targetItemBtn = itemNum;
			
    }

}
