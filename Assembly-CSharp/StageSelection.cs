/*
 * On press, plays the sound set for this button if any, passes its itemNum to StageMenu, and
 * resets the cleared result.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StageSelection : MonoBehaviour
{
    public int itemNum;
    public int targetSfx;
	public static int targetSfxStatic;

    public void OnPress()
    {
		if(targetSfx != 0){
        	targetSfxStatic = targetSfx;
        	PlaySfx.play(targetSfxStatic);
		}
		
        StageMenu.targetItemBtn = itemNum;
        gVariables.resultD.setCleared(0);
    }
}
