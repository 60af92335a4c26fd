/*
 * Waits 1.5 seconds after Awake, sets gVariables.curScene to 1, then loads scene index 2.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class OpeningScene : MonoBehaviour
{
    public void Awake()
    {
        StartCoroutine(goTitle());
    }

    public IEnumerator goTitle()
    {
        yield return new WaitForSeconds(1.5f);

        gVariables.curScene = 1;
        Application.LoadLevel(2);
    }
}
