/*
 * Waits three seconds after Start through a coroutine, then loads scene index 2 with nothing else.
 */
using UnityEngine;
 
 using System;
using System.Collections;
using System.Collections.Generic;
 
[System.Serializable]
 public class Stage3Cutscene : MonoBehaviour
{
      public void Start()
     {
         StartCoroutine(playOpening());
     }
 	
     public IEnumerator playOpening()
     {
		yield return new WaitForSeconds(3);
		Application.LoadLevel(2);
     }
}
