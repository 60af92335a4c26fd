using UnityEngine;

public class ControlLunaCount : MonoBehaviour {
	// The player's lunas; results and purchases raise it, and the saved total follows it.
	[System.NonSerialized]
	public static int lunaCount;
	// The number shown, counting toward lunaCount.
	[System.NonSerialized]
	public static int curLuna;
	
	private UILabel label;
	
	void Start () {
		label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	void Update () {
		if (lunaCount > gameData.totalLuna) {
			gameData.totalLuna = lunaCount;
			gVariables.setGameData();
		}
		// A tenth of the gap and one more each frame, so it never passes lunaCount.
		if (curLuna != lunaCount)
			curLuna = curLuna + (lunaCount - curLuna) / 10 + (lunaCount > curLuna ? 1 : -1);
		label.text = string.Empty + curLuna;
	}
}
