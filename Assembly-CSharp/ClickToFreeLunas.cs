/*
 * On click, plays the optional sound when targetSfx is nonzero, then asks TapjoyPlugin to show its
 * offers for a currency ID.
 */
using UnityEngine;


public class ClickToFreeLunas : MonoBehaviour {

    public int targetSfx;
    static public int targetSfxStatic;
    

                
    public virtual void OnClick () {
    
    	if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
            
  		 TapjoyPlugin.ShowOffersWithCurrencyID("YOUR_TAPJOY_CURRENCY_ID", false );
			
    }

}
