/*
 * Holds inspector references for a rank prefab, anchor, texture and transform; Awake and Update
 * contain no code.
 */
using UnityEngine;

public class MakeFacebookRank : MonoBehaviour {
	private Transform trans;
	public Transform FacebookRankPrefab;
	public Transform FacebookRankAnchor;
	public Transform tempTrans;
	public Texture2D rankTexture;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	void Update () {
	
	}
}
