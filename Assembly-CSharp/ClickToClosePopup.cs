/*
 * Closes a popup by moving it off screen, then turns back on the controls of whichever title panel
 * TitleMain.curShowing names, after an optional sound.
 */
using UnityEngine;

public class ClickToClosePopup : MonoBehaviour {
    public Transform popup;
    public int targetSfx;
    static public int targetSfxStatic;
    
    public GameObject FBloginBtn;
    public GameObject checkbox1;
    public GameObject checkbox2;
    public GameObject ItemShopScroll;
    public GameObject LunaSet;
    
                
    /// <summary>
    /// Moves the popup off screen to y 10, then reactivates the controls it covered for the panel
    /// currently showing (7, 8 or 6).
    /// </summary>
    public virtual void OnClick () {
    	
    	if(targetSfx != 0)
        {
        	// Zero means no sound; any other value is also kept in the shared static.
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
    	
        // Vector3 is a value type, so the edited copy must be assigned back to move the popup.
        Vector3 vPos = popup.position;
        vPos.y = 10;
        popup.position = vPos;
        
        // Any other panel value only moves the popup.
        if(TitleMain.curShowing == 7)
        {
	        NGUITools.SetActive(ItemShopScroll, true);
			ControlItemShop.isChanged = true;
			TitleMain.targetItemBtn = 0;
			TitleMain.curItemBtn = 1;
        }else if(TitleMain.curShowing == 8)
        {
        	NGUITools.SetActive(FBloginBtn, true);
			NGUITools.SetActive(checkbox1, true);
        	NGUITools.SetActive(checkbox2, true);
        }else if(TitleMain.curShowing == 6)
        {
        	NGUITools.SetActive(LunaSet, true);
        }
			
    }

}
