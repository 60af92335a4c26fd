using UnityEngine;

public class ClickToSocialPage : MonoBehaviour {
    public string url;
    public string key;
    public int targetSfx;
    static public int targetSfxStatic;
    
    /// <summary>
    /// Opens the page at url and saves key (FaceBookLike or TwitterFollow); the luna shop is laid out
    /// again, so the row that offers the page goes.
    /// </summary>
    public virtual void OnClick () {
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        Application.OpenURL(url);
        PlayerPrefs.SetInt(key, 1);
        TitleMain.hideLoading2 = true;
    }
}
