/*
 * Registers Android billing callbacks once per run and credits Luna currency when a purchase
 * succeeds. The billing-support callback stores availability and, while TitleMain.curShowing is 6,
 * asks the title screen to show or hide its loading overlay. Success and every failure path hide
 * the BuyLuna loading image and background.
 */
using UnityEngine;

public class ControlIAP : MonoBehaviour {
	[System.NonSerialized]
	public static string[] productIdentifiers = new string[] {"Lunas_4000", "Lunas_20000", "Lunas_75000", "Lunas_180000"};
	
	public GameObject LunaShopScroll;
	public GameObject lunaShopOut;
	
	public GameObject loadingImg;
	public GameObject loadingBg;
	
	[System.NonSerialized]
	public static bool androidPurchaseEnabled;
	
    // Use this for initialization
    void Start () {
    	// The static flag keeps handlers from being added again when another instance starts,
    	// which would credit a purchase more than once.
    	if (!gVariables.handlingEvents) {
	        gVariables.handlingEvents = true;
	        IABAndroidManager.billingSupportedEvent +=
	            (flag) => {
	            	androidPurchaseEnabled = flag;
		        	if (TitleMain.curShowing == 6) {
			        	if (!flag) TitleMain.showLoading2 = true;
				        else TitleMain.hideLoading2 = true;
			        }
	            };
			IABAndroidManager.purchaseSucceededEvent += (productId, extra) => purchaseSuccessed(productId);
        	IABAndroidManager.purchaseCancelledEvent += delegate { purchaseFailed(); };
			IABAndroidManager.confirmationFailedEvent += delegate { purchaseFailed(); };
	        IABAndroidManager.purchaseFailedEvent += delegate { purchaseFailed(); };
	        IABAndroid.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		}
    }
    
    public void purchaseSuccessed(object productIdentifier) {
    	string tProductIdentifier = productIdentifier.ToString();
    	BuyLuna.loadingImg_st.active = false;
		BuyLuna.loadingBg_st.active = false;
    	// Substring matching in this order: "Lunas_20000" does not contain "Lunas_4000", so it
    	// reaches the second branch and adds 20000; an unknown id only hides the loading UI.
    	if (tProductIdentifier.IndexOf("Lunas_4000") != -1) {
	    	ControlLunaCount.lunaCount = ControlLunaCount.lunaCount + 4000;
    		PlaySfx.play(3);
    	} else if (tProductIdentifier.IndexOf("Lunas_20000") != -1) {
	    	ControlLunaCount.lunaCount = ControlLunaCount.lunaCount + 20000;
    		PlaySfx.play(3);
    	} else if (tProductIdentifier.IndexOf("Lunas_75000") != -1) {
	    	ControlLunaCount.lunaCount = ControlLunaCount.lunaCount + 75000;
    		PlaySfx.play(3);
    	} else if (tProductIdentifier.IndexOf("Lunas_180000") != -1) {
	    	ControlLunaCount.lunaCount = ControlLunaCount.lunaCount + 180000;
    		PlaySfx.play(3);
    	}
    }
    
    /// <summary>
    /// Shared by the cancel, confirmation-failure and purchase-failure events.
    /// </summary>
    public void purchaseFailed() {
    	BuyLuna.loadingImg_st.active = false;
		BuyLuna.loadingBg_st.active = false;
    }
}
