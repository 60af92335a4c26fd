using UnityEngine;

public class TapjoyControl : MonoBehaviour {
	// The title menu shown, kept by TitleMain for the offer wall.
	[System.NonSerialized]
	public static int curMenu = 1;
}
