using UnityEngine;

public class ClickToBuyItem : MonoBehaviour {
    public int itemNum;
    public int price;
    public int targetSfx;
    static public int targetSfxStatic;
    
    public Transform popup;
    public GameObject ItemShopScroll;
    
    /// <summary>
    /// Sells one of item itemNum (1 shield, 2 laser, 3 magnet, 4 invisible, 5 light keeper, 6 potion) for
    /// price lunas; with too few lunas the shop's popup comes up over the list instead.
    /// </summary>
    public virtual void OnClick () {
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        if(gameData.totalLuna < price)
        {
            Vector3 vPos = popup.position;
            vPos.y = 0;
            popup.position = vPos;
            NGUITools.SetActive(ItemShopScroll, false);
            return;
        }
        gameData.totalLuna -= price;
        // ControlLunaCount would raise the total back up to lunaCount.
        ControlLunaCount.lunaCount = gameData.totalLuna;
        switch(itemNum)
        {
            case 1: gameData.itemShield++; break;
            case 2: gameData.itemLaser++; break;
            case 3: gameData.itemMagnet++; break;
            case 4: gameData.itemInvisible++; break;
            case 5: gameData.itemLightKeeper++; break;
            case 6: gameData.spSaveme++; break;
        }
        gVariables.setGameData();
        ControlItemShop.isChanged = true;
    }
}
