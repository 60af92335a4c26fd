/*
 * Toggles the music or sound option from a checkbox, saves the game data, then plays an optional
 * click sound.
 */
using UnityEngine;

public class CheckBoxDelegate : MonoBehaviour {
	public UICheckbox chk;
	public GameObject Obj;
    public int itemNum;
    public int targetSfx;
    static public int targetSfxStatic;
    
	
    public virtual void Start () {
    	
    	chk = (UICheckbox) Obj.GetComponent(typeof(UICheckbox));
    	
    }
    
    public virtual void OnClick () {
        // A checked box stores 0 and an unchecked one stores 1. itemNum 0 is music and 1 is sound;
        // any other value changes neither but still reaches setGameData.
        if(chk.isChecked==true)
        {
        	if(itemNum == 0) gameData.optionMusic = 0;
        	else if(itemNum == 1) gameData.optionSfx = 0;
        }else{
        	if(itemNum == 0) gameData.optionMusic = 1;
        	else if(itemNum == 1) gameData.optionSfx = 1;
        }
        
        gVariables.setGameData();
        
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
	
    }
}
