/*
 * Shows the stage chosen from the four buttons of the current chapter. StageSelection writes the
 * static targetItemBtn, and Update acts only when it differs from curItemBtn. On a change, the
 * current stage is set to the base stage plus the button index and stored back into stControl. The
 * chapter and stage labels and the preview sprite then update, and the matching button is
 * highlighted.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StageMenu : MonoBehaviour
{
    /// <summary>
    /// Twenty sprite names, four per chapter, indexed by currentStage; base stage 8 with button 2
    /// gives index 10, "s3p3".
    /// </summary>
    static public string[] stageImgNames = new string[]{
        "s1p1", "s1p2", "s1p3", "s1p4",
        "s2p1", "s2p2", "s2p3", "s2p4", 
        "s3p1", "s3p2", "s3p3", "s3p4",
        "s4p1", "s4p2", "s4p3", "s4p4",
        "s5p1", "s5p2", "s5p3", "s5p4"
        };

    /// <summary>
    /// Static, so the value outlives this component and is shared with StageSelection; both indexes
    /// start at 0.
    /// </summary>
    public static int curItemBtn;
    public static int targetItemBtn;

    public UISprite stageSprite;
    public UISprite Btn1;
    public UISprite Btn2;
    public UISprite Btn3;
    public UISprite Btn4; 
    public UILabel StageNameLabel;
    public UILabel ChapterNameLabel;

    public GameObject stageResultSet;
    	
    public void Start()
    {        
    }

    public void Update()
    {
        // Runs only on a change, so pressing the button that is already selected does nothing.
        if(targetItemBtn != curItemBtn)
        {
            curItemBtn = targetItemBtn;

            // StageSelection sets cleared to 0 on every press, so a new choice normally hides the
            // results panel.
            if(gVariables.resultD.getCleared() == 0)
                stageResultSet.SetActive(false);
            gVariables.baseStage = gVariables.stControl.getBaseStage();
			gVariables.currentStage = gVariables.baseStage + curItemBtn ;
			gVariables.stControl.setCurStage(gVariables.currentStage);
            // aNames is indexed by stage: entry [0] of the base stage gives the chapter name and
            // entry [1] of the current stage gives the stage number text.
            ChapterNameLabel.text = StageNames.aNames[gVariables.baseStage][0];
            StageNameLabel.text = "Stage " + StageNames.aNames[gVariables.stControl.getCurStage()][1];
            stageSprite.spriteName = stageImgNames[gVariables.currentStage];
            // Exactly one of the four buttons gets "stageselected"; an index outside 0 to 3 leaves
            // all the sprites as they were.
            switch(curItemBtn)
            {
                case 0:
                    Btn1.spriteName = "stageselected"; 
                    Btn2.spriteName = "stageselect"; 
                    Btn3.spriteName = "stageselect"; 
                    Btn4.spriteName = "stageselect"; 
                    break;
                case 1:
                    Btn1.spriteName = "stageselect"; 
                    Btn2.spriteName = "stageselected"; 
                    Btn3.spriteName = "stageselect"; 
                    Btn4.spriteName = "stageselect"; 
                    break;
                case 2:
                    Btn1.spriteName = "stageselect"; 
                    Btn2.spriteName = "stageselect"; 
                    Btn3.spriteName = "stageselected"; 
                    Btn4.spriteName = "stageselect"; 
                    break;
                case 3:
                    Btn1.spriteName = "stageselect"; 
                    Btn2.spriteName = "stageselect"; 
                    Btn3.spriteName = "stageselect"; 
                    Btn4.spriteName = "stageselected"; 
                    break;
            }                      
                    
        }
    }
}
