using UnityEngine;

/// <summary>
/// Fades this object's material alpha toward zero from the alpha other scripts raise in the static.
/// </summary>
[System.Serializable]
public class SurvivalRefresh : MonoBehaviour {
    [System.NonSerialized]
    public static float alpha;
    private Transform trans;
    public void Awake() {
        trans = transform;

		// Starts fully transparent, so nothing shows until something else raises the alpha.
		var gObjColor = trans.renderer.material.color;
		gObjColor.a = 0;
		trans.renderer.material.color = gObjColor;
    }
    public void Update() {
		if(gVariables.gIsPauseMode) return;


        if(alpha > 0) {
            // Fades at 10 alpha per second, so a full overlay is gone in about 0.1 s; the clamp
            // keeps alpha from going negative.
            alpha = (alpha-Time.deltaTime*10) >= 0 ? (alpha -Time.deltaTime*10) : 0;
            var gObjColor = trans.renderer.material.color;
            gObjColor.a = alpha;
            trans.renderer.material.color = gObjColor;
        }else{
            var gObjColor = trans.renderer.material.color;
            gObjColor.a = 0;
            trans.renderer.material.color = gObjColor;
        }
    }
}
