using UnityEngine;

public class BuyLuna : MonoBehaviour {
    public int itemNum;
    public int targetSfx;
    static public int targetSfxStatic;
    
    public GameObject loadingImg;
    public GameObject loadingBg;
    // The busy spinner and its background, hidden again by ControlIAP when billing answers.
    [System.NonSerialized]
    public static GameObject loadingImg_st;
    [System.NonSerialized]
    public static GameObject loadingBg_st;
    
    public virtual void Start () {
        loadingImg_st = loadingImg;
        loadingBg_st = loadingBg;
    }
    
    /// <summary>
    /// Asks billing for pack itemNum of ControlIAP.productIdentifiers, with the spinner shown.
    /// </summary>
    public virtual void OnClick () {
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        loadingImg_st.active = true;
        loadingBg_st.active = true;
        IABAndroid.purchaseProduct(ControlIAP.productIdentifiers[itemNum]);
    }
}
