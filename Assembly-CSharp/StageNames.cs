using UnityEngine;
using System.Collections;

/// <summary>
/// The stage's name banner. Column 0 is the chapter name, read at each chapter's first stage;
/// column 1 is the label shown after "Stage ".
/// </summary>
[System.Serializable]
public class StageNames : MonoBehaviour {
	public tk2dTextMesh StartMsg;
	public tk2dTextMesh StartMsgSub;
	
	[System.NonSerialized]
	public static string[][] aNames = new string[][]{
		new string[]{"Moonlit Meadow", "1-1"}, new string[]{"Moonlit Meadow", "1-2"},
		new string[]{"Moonlit Meadow", "1-3"}, new string[]{"Moonlit Meadow", "1-4"},
		new string[]{"Misty Marsh", "2-1"}, new string[]{"Misty Marsh", "2-2"},
		new string[]{"Misty Marsh", "2-3"}, new string[]{"Misty Marsh", "2-4"},
		new string[]{"Cloud Hills", "3-1"}, new string[]{"Cloud Hills", "3-2"},
		new string[]{"Cloud Hills", "3-3"}, new string[]{"Cloud Hills", "3-4"},
		new string[]{"Deep Woods", "4-1"}, new string[]{"Deep Woods", "4-2"},
		new string[]{"Deep Woods", "4-3"}, new string[]{"Deep Woods", "4-4"},
		new string[]{"Frost Shore", "5-1"}, new string[]{"Frost Shore", "5-2"},
		new string[]{"Frost Shore", "5-3"}, new string[]{"Frost Shore", "5-4"}
	};
	
	private static StageNames instance;
	
	public void Awake () {
		instance = this;
	}
	
	public static void ShowName (int stage) {
		instance.StartCoroutine(instance.showName(stage));
	}
	
	/// <summary>
	/// Shows the stage label and its chapter's name for two seconds.
	/// </summary>
	public IEnumerator showName (int stage) {
		StartMsg.text = "Stage " + aNames[stage][1];
		StartMsg.Commit();
		StartMsgSub.text = aNames[stage - (stage % 4)][0];
		StartMsgSub.Commit();
		
		yield return new WaitForSeconds(2f);
		
		StartMsg.text = string.Empty;
		StartMsg.Commit();
		StartMsgSub.text = string.Empty;
		StartMsgSub.Commit();
	}
}
