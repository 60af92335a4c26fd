using UnityEngine;

public class TapjoyControl : MonoBehaviour {
	// The title menu shown, kept by TitleMain for the offer wall.
	[System.NonSerialized]
	public static int curMenu = 1;
	
	// The label TitleMain adds to the lunas on a phone.
	public UILabel tapjoyLunas;
	
	void Start () {
		TapjoyPlugin.SetCallbackHandler(gameObject.name);
	}
	
	// Tapjoy's answer to GetTapPoints: the points earned are spent, so they count once, and handed on as lunas.
	public void TapPointsLoaded (string points) {
		int earned = int.Parse(points);
		if (earned > 0) {
			TapjoyPlugin.SpendTapPoints(earned);
			tapjoyLunas.text = string.Empty + earned;
		}
	}
}
