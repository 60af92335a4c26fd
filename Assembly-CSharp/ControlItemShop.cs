using UnityEngine;

public class ControlItemShop : MonoBehaviour {
	// Set when the shop opens or its selection changes; the counts are shown again once.
	[System.NonSerialized]
	public static bool isChanged;
	
	// In the shop's order: shield, laser, magnet, invisible, light keeper, potion, then blitz.
	public UILabel[] itemCount;
	
	void Update () {
		if (isChanged) {
			isChanged = false;
			int[] counts = new int[] {gameData.itemShield, gameData.itemLaser, gameData.itemMagnet, gameData.itemInvisible,
				gameData.itemLightKeeper, gameData.spSaveme, gameData.spPurangi};
			for (int i = 0; i < itemCount.Length; i++)
				itemCount[i].text = string.Empty + counts[i];
		}
	}
}
