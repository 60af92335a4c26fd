using UnityEngine;

/// <summary>
/// Pina, the girl who runs beside the pet.
/// </summary>
[System.Serializable]
public class CharacterScript : MonoBehaviour {
	// clips: run, restart, hit, failed, dash, clear, slow, special, invisible
	[System.NonSerialized]
	public static string[][] pinaSprite = new string[][]{
		new string[]{"Pina Run","Pina Restart","Pina Hit","Pina Failed","Pina Dash",
		"Pina Clear","Pina Slow","Pina Special","Pina Invisible"}
	};
	[System.NonSerialized]
	public static int pinaSpriteIdx;
	[System.NonSerialized]
	public static bool TutFailed;
	
	private tk2dAnimatedSprite anim;
	private Transform special;
	private float specialZ;
	
	public void Awake () {
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		anim.animationCompleteDelegate = PinaCompleteDelegate;
		gVariables.gPinaAnim = anim;
	}
	
	public void Start () {
		anim.Play(pinaSprite[pinaSpriteIdx][0]);
		special = GameObject.FindWithTag("pina special").transform;
		specialZ = special.position.z;
	}
	
	public void Update () {
		if( gVariables.gIsPauseMode ) anim.Pause();
		else if( anim.Paused ) anim.Resume();
		if( gVariables.gIsPauseMode || gVariables.purangiPhase != 0 ) return;
		
		// Once a failed tutorial section has restarted, her special (parked at z 7 while the game
		// was over) is back where it was, unless it was used.
		if( TutFailed && !gVariables.gIsGameOver ) {
			TutFailed = false;
			if( special ) {
				Vector3 sp = special.position;
				sp.z = specialZ;
				special.position = sp;
			}
		}
		
		// She runs at the pet's height within her limits, and runs back to her place after the
		// blitz has left her behind.
		Vector3 pos = transform.position;
		pos.y = gVariables.gPurumiAnim.transform.position.y;
		if( pos.y < gCharacterLimit.bottom ) pos.y = gCharacterLimit.bottom;
		if( pos.y > gCharacterLimit.top ) pos.y = gCharacterLimit.top;
		if( pos.x < gVariables.minDistanceFromCenter )
			pos.x = pos.x + Time.deltaTime < gVariables.minDistanceFromCenter ? pos.x + Time.deltaTime : gVariables.minDistanceFromCenter;
		transform.position = pos;
	}
	
	public static void PinaCompleteDelegate (tk2dAnimatedSprite sprite, int clipId) {
		PinaCompleteDelegate();
	}
	
	/// <summary>
	/// After any of her clips she runs on, invisible while that item lasts and dashing while the
	/// dash does. The hit, failed and clear chains set their own delegates instead.
	/// </summary>
	public static void PinaCompleteDelegate () {
		if(gVariables.gSpecialPhase == 4)
			gVariables.gPinaAnim.Play(pinaSprite[pinaSpriteIdx][8]);
		else if((gVariables.gDashPhase > 0) && (gVariables.gDashPhase < 3))
			gVariables.gPinaAnim.Play(pinaSprite[pinaSpriteIdx][4]);
		else
			gVariables.gPinaAnim.Play(pinaSprite[pinaSpriteIdx][0]);
	}
}
