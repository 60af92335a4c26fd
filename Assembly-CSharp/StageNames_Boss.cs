using UnityEngine;
using System.Collections;

/// <summary>
/// The warning banner shown just before a boss section.
/// </summary>
[System.Serializable]
public class StageNames_Boss : MonoBehaviour {
	public tk2dTextMesh BossMsg;
	public tk2dTextMesh BossMsgSub;
	
	private static StageNames_Boss instance;
	
	public void Awake () {
		instance = this;
	}
	
	public static void ShowName (int boss) {
		instance.StartCoroutine(instance.showName());
	}
	
	/// <summary>
	/// Shows the warning for two seconds.
	/// </summary>
	public IEnumerator showName () {
		BossMsg.text = "WARNING!";
		BossMsg.Commit();
		BossMsgSub.text = "A boss is coming!";
		BossMsgSub.Commit();
		
		yield return new WaitForSeconds(2f);
		
		BossMsg.text = string.Empty;
		BossMsg.Commit();
		BossMsgSub.text = string.Empty;
		BossMsgSub.Commit();
	}
}
