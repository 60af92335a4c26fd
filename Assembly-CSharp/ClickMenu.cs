using UnityEngine;

public class ClickMenu : MonoBehaviour {
    public int menuNum;
    public int targetSfx;
    static public int targetSfxStatic;
    
    /// <summary>
    /// Opens title menu menuNum (see TitleMain.curMenu); TitleMain lays it out on its next frame.
    /// </summary>
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        TitleMain.curMenu = menuNum;
			
    }

}
