/*
 * Plays a timed opening sequence and then leaves for the next scene or shows a popup. A coroutine
 * started in Start turns background and overlay objects on and off in fixed steps. Update runs
 * alongside it and raycasts on every mouse press and release against tagged colliders. Objects
 * tagged Pause_music and Pause_sfx act as buttons: they shift slightly on press, play a click, and
 * load a scene on release. The Skip tag ends the sequence early through the same TutorialFlag
 * check that the coroutine uses at its end. The popup is shown by moving it to z 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class OpeningCutscene : MonoBehaviour
{
    public GameObject bg1;
    public GameObject bg2;
    public GameObject bg3;
    public GameObject o1_1;
    public GameObject o1_2;
    public GameObject o1_2_1;
    public GameObject o1_3;
    public GameObject o2_1;
    public GameObject o2_2;
    public GameObject o2_3;
    public GameObject o3_1;
    public GameObject o3_1_1;
    public GameObject o3_2;
    public GameObject o3_3;
    public GameObject o3_3_1;
    public GameObject o3_3_2;
    public GameObject o3_4;
    public GameObject o3_5;
    public GameObject o3_5_1;
    public GameObject o3_5_2;
	/// <summary>
	/// Shown by setting its z to 0 whenever PlayerPrefs lacks the TutorialFlag key.
	/// </summary>
	public Transform popup;

    public void Start()
    {										// layer depth 조절
        LoadingScene.position = new Vector3(LoadingScene.position.x, LoadingScene.position.y, 10);
        StartCoroutine(playOpening());
    }

    /// <summary>
    /// Shared by the press and release checks in Update and overwritten on every click.
    /// </summary>
    RaycastHit hit;
    Ray ray;
    public AudioClip acClick;

    /// <summary>
    /// Btn1 goes with the Pause_music tag and Btn2 with Pause_sfx; each is shifted by 0.007 on
    /// press.
    /// </summary>
    public Transform Btn1;
    public Transform Btn2;

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray,out hit) && hit.collider != null)
            {
			
                if(hit.collider.gameObject.tag == "Pause_music")
                {
                    // Shifts right and down by 0.007 as a pressed look; a release over the same
                    // tag shifts it back.
                    Btn1.position = new Vector3(Btn1.position.x+0.007f, Btn1.position.y-0.007f, Btn1.position.z);
                    audio.PlayOneShot(acClick);
                }
                else if(hit.collider.gameObject.tag == "Pause_sfx")
                {
                    Btn2.position = new Vector3(Btn2.position.x+0.007f, Btn2.position.y-0.007f, Btn2.position.z);
                    audio.PlayOneShot(acClick);
                }	
				else if(hit.collider.gameObject.tag == "Skip"){
				// With no TutorialFlag key the popup is shown and the scene stays loaded;
				// otherwise scene 3 loads at once.
				if(PlayerPrefs.HasKey("TutorialFlag")==false)
			        popup.position = new Vector3(popup.position.x, popup.position.y, 0);
				else
                	Application.LoadLevel(3);
				}
			}
        }

        if (Input.GetMouseButtonUp(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray,out hit) && hit.collider != null)
            {
                if (hit.collider.gameObject.tag == "Pause_music")
                {
                    Btn1.position = new Vector3(Btn1.position.x - 0.007f, Btn1.position.y + 0.007f, Btn1.position.z);
                    // Releasing over Pause_music loads scene 3 right after the button shifts back.
                    Application.LoadLevel(3);
                }
                else if (hit.collider.gameObject.tag == "Pause_sfx")
                {
                    Btn2.position = new Vector3(Btn2.position.x - 0.007f, Btn2.position.y + 0.007f, Btn2.position.z);
					
					// Moves LoadingScene from the z of 10 set in Start to -9.5 before scene 9
					// loads.
					LoadingScene.position = new Vector3(LoadingScene.position.x, LoadingScene.position.y, -9.5f);
                    Application.LoadLevel(9);
                }
				
				
                else if (hit.collider.gameObject.tag == "Skip")
                {
					if(PlayerPrefs.HasKey("TutorialFlag")==false){
						        popup.position = new Vector3(popup.position.x, popup.position.y, 0);
					}
					else
                		Application.LoadLevel(3);
                }
				
            }
        }
    }

    /// <summary>
    /// Waits for 1.2, 0.7, 1.2, 0.3, 0.3, 0.7, 1.2, 1.2, 0.7, 0.7 and 2 seconds in turn, so the
    /// whole sequence runs for about 10.2 seconds unless Skip leaves it first. Some overlays, such
    /// as o1_2_1 and o1_3, are switched on and never switched off here.
    /// </summary>
    public IEnumerator playOpening()
    {
        bg1.SetActive(true);
        o1_1.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        o1_1.SetActive(false);
        o1_2.SetActive(true);
        o1_2_1.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        o1_2.SetActive(false);
        o1_3.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        bg1.SetActive(false);
        bg2.SetActive(true);
        o2_1.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        o2_1.SetActive(false);
        o2_2.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        o2_2.SetActive(false);
        o2_3.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        // Closes the second background together with its last overlay before the third background
        // opens.
        bg2.SetActive(false);
        o2_3.SetActive(false);
        bg3.SetActive(true);
        o3_1.SetActive(true);
        o3_1_1.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        o3_1.SetActive(false);
        o3_2.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        o3_2.SetActive(false);
        o3_3.SetActive(true);
        o3_1_1.SetActive(false);
        o3_3_1.SetActive(true);
        o3_3_2.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        o3_3.SetActive(false);
        o3_4.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        o3_4.SetActive(false);
        o3_5.SetActive(true);
        o3_3_1.SetActive(false);
        o3_3_2.SetActive(false);
        o3_5_1.SetActive(true);
        o3_5_2.SetActive(true);
        yield return new WaitForSeconds(2);

		// Only when the current stage is 0 can the popup appear; any other stage goes straight to
		// scene 3.
		if(gVariables.stControl.getCurStage() == 0)
		{
				if(PlayerPrefs.HasKey("TutorialFlag")==false){
				        popup.position = new Vector3(popup.position.x, popup.position.y, 0);
				}
				else
               		 Application.LoadLevel(3);
        }
		else
            Application.LoadLevel(3);
    }
	/// <summary>
	/// Its z is set in Start and changed again just before scene 9 loads.
	/// </summary>
	public Transform LoadingScene;

}
