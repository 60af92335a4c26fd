using UnityEngine;

public class ClickToPlayTutorial : MonoBehaviour {
    public int targetSfx;
    static public int targetSfxStatic;
    
    /// <summary>
    /// Plays the tutorial again from the Option menu (menu 8); the tutorial sets isTutorial itself,
    /// and once TutorialFlag is saved its end comes back to the Option menu.
    /// </summary>
    public virtual void OnClick () {
    
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        Application.LoadLevel(9);
			
    }

}
