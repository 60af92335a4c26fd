/*
 * Shows a pause menu by moving this object between z = 10 (hidden) and z = 0 (shown), and Update
 * branches on that z each frame. While hidden, a click whose raycast hits the pause button opens
 * the menu, syncs the music and sfx checkmarks from gameData, and sets gVariables' game-over and
 * pause flags. While shown, a press lowers the hit button and a release acts on it, then every
 * button is restored. resume hides the menu and starts a countdown, driven by Update through the
 * static isStartPhase flag, that clears both pause flags when it ends.
 */
using UnityEngine;

[System.Serializable]
public class ControlPauseMenu : MonoBehaviour
{
	public GameObject btn_resume;
	public Texture2D btn_resume_on;
	public Texture2D btn_resume_off;

	public GameObject btn_fixtilt;
	public Transform btn_fixtilt_text;

	public GameObject btn_newgame;
	public Transform btn_newgame_text;

	public GameObject btn_mainmenu;
	public Transform btn_mainmenu_text;

	public GameObject btn_music;
	public Transform btn_music_text;
	public Transform btn_music_chkbox;
	public GameObject btn_music_chk;

	public GameObject btn_sfx;
	public Transform btn_sfx_text;
	public Transform btn_sfx_chkbox;
	public GameObject btn_sfx_chk;

	public Texture2D btn_1_on;
	public Texture2D btn_1_off;
	public Texture2D btn_2_on;
	public Texture2D btn_2_off;

	Transform trans;
	GameObject gObj;
	Ray ray;
	RaycastHit hit;

	public GameObject startMsg;
	public GameObject startSec;
	/// <summary>
	/// Static, so every instance shares it; resume sets it and Update clears it once the countdown
	/// reaches four seconds.
	/// </summary>
	[System.NonSerialized] public static bool isStartPhase = false;
	/// <summary>
	/// Grows only while isStartPhase is true and is reset to 0 when the countdown ends, so each
	/// resume counts from zero.
	/// </summary>
	public float ElapsedTime = 0.0f;
	public tk2dTextMesh startSecCount;

	/// <summary>
	/// Transform.position returns a Vector3 copy, so these helpers change one axis on the copy and
	/// write the whole vector back.
	/// </summary>
	static void SetPositionX(Transform target, float x)
	{
		Vector3 position = target.position;
		position.x = x;
		target.position = position;
	}

	static void SetPositionY(Transform target, float y)
	{
		Vector3 position = target.position;
		position.y = y;
		target.position = position;
	}

	static void SetPositionZ(Transform target, float z)
	{
		Vector3 position = target.position;
		position.z = z;
		target.position = position;
	}

	public void  Awake()
	{
		trans = transform;
		gObj = gameObject;

		// The menu starts hidden; Update treats any z other than 0 as hidden.
		SetPositionZ(trans, 10);
	}

	public void  Update()
	{
		if (isStartPhase)
		{
			// Traced: from 0 to 1 s the text is left as it was, from 1 to 2 s it shows "3", then
			// "2", then "1", and from 4 s the last branch ends the phase.
			ElapsedTime += Time.deltaTime;
			if (ElapsedTime >= 1.0f && ElapsedTime < 2.0f)
			{
				startSecCount.text= "3";
				startSecCount.Commit();
			}
			else if (ElapsedTime >= 2.0f && ElapsedTime < 3.0f)
			{
				startSecCount.text= "2";
				startSecCount.Commit();
			}
			else if (ElapsedTime >= 3.0f && ElapsedTime < 4.0f)
			{
				startSecCount.text= "1";
				startSecCount.Commit();
			}
			else if (ElapsedTime >= 4.0f && ElapsedTime < 5.0f)
			{
				startSecCount.text= string.Empty;
				startSecCount.Commit();
				startMsg.SetActive(false);
				startSec.SetActive(false);
				isStartPhase = false;
				// The pause flags stay set through the whole countdown and are cleared only here,
				// so play restarts after "1" rather than when resume is called.
				gVariables.gIsGameOver = false;
				gVariables.gIsPauseMode = false;
				ElapsedTime = 0;
			}
		}
		
		if (trans.position.z != 0)
		{
			// Because gIsGameOver stays true during the countdown, the pause button cannot reopen
			// the menu until the countdown ends.
			if (gVariables.gIsGameOver) return;

			if (Input.GetMouseButtonDown(0))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Just a ray through the point
				if (Physics.Raycast (ray, out hit) && hit.collider != null)
				{
					if (hit.collider.gameObject.tag == "Pause_button")
					{
						// The pause button is ignored while any of these game states is active.
						if (gVariables.purangiPhase > 0 || gVariables.pinaSpecialPhase || ControlOverlay.lockOverlay)
							return;

						// An optionMusic or optionSfx of 0 shows the checkmark; the toggles below
						// store 1 when they hide it.
						if (gameData.optionMusic == 0)
							btn_music_chk.SetActive(true);
						else
							btn_music_chk.SetActive(false);

						if (gameData.optionSfx == 0)
							btn_sfx_chk.SetActive(true);
						else
							btn_sfx_chk.SetActive(false);

						SetPositionZ(trans, 0);

						gVariables.gIsGameOver = true;
						gVariables.gIsPauseMode = true;
					}
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast (ray, out hit) && hit.collider != null)
				{
					string tag = hit.collider.gameObject.tag;
					// Press feedback: the button gets its off texture and its label moves by 0.01
					// on each axis, e.g. the fixtilt label goes from (0.79, 0.79) to (0.8, 0.78).
					if (tag == "Pause_resume")
						btn_resume.renderer.material.mainTexture = btn_resume_off;
					else if (tag == "Pause_fixtilt")
					{
						btn_fixtilt.renderer.material.mainTexture = btn_1_off;
						SetPositionX(btn_fixtilt_text, 0.8f);
						SetPositionY(btn_fixtilt_text, 0.78f);
					}
					else if (tag == "Pause_newgame")
					{
						btn_newgame.renderer.material.mainTexture = btn_1_off;
						SetPositionX(btn_newgame_text, 0.8f);
						SetPositionY(btn_newgame_text, 0.62f);
					}
					else if (tag == "Pause_mainmenu")
					{
						btn_mainmenu.renderer.material.mainTexture = btn_1_off;
						SetPositionX(btn_mainmenu_text, 0.8f);
						SetPositionY(btn_mainmenu_text, 0.16f);
					}
					else if (tag == "Pause_music")
					{
						btn_music.renderer.material.mainTexture = btn_2_off;
						SetPositionX(btn_music_text, 0.55f);
						SetPositionY(btn_music_text, 0.39f);
						SetPositionX(btn_music_chkbox, 0.29f);
						SetPositionY(btn_music_chkbox, 0.39f);
					}
					else if (tag == "Pause_sfx")
					{
						btn_sfx.renderer.material.mainTexture = btn_2_off;
						SetPositionX(btn_sfx_text, 1.03f);
						SetPositionY(btn_sfx_text, 0.39f);
						SetPositionX(btn_sfx_chkbox, 1.3f);
						SetPositionY(btn_sfx_chkbox, 0.39f);
					}
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition); // Just a ray through the point
				if (Physics.Raycast (ray, out hit) && hit.collider != null)
				{
					string tag = hit.collider.gameObject.tag;
					if (tag == "Pause_resume")
					{
						btn_resume.renderer.material.mainTexture = btn_resume_on;

						resume();
					}
					else if (tag == "Pause_fixtilt")
					{
						btn_fixtilt.renderer.material.mainTexture = btn_1_on;
						SetPositionX(btn_fixtilt_text, 0.79f);
						SetPositionY(btn_fixtilt_text, 0.79f);

						resume();
						
						// Tilt is recalibrated only on phone platforms: the current x acceleration
						// becomes the base and the sign of z is stored.
						if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
						{
							var tiltX = Input.acceleration.x;
							if (tiltX == 0)
								tiltX = 0;

							gAcceleration.@base = tiltX;
							gAcceleration.zIsLessThanZero = (Input.acceleration.z >= 0 ? false : true);
						}
					}
					else if (tag == "Pause_newgame")
					{
						btn_newgame.renderer.material.mainTexture = btn_1_on;
						SetPositionX(btn_newgame_text, 0.79f);
						SetPositionY(btn_newgame_text, 0.63f);

						// Survival mode stores 4 for both New Game and Main Menu; otherwise New
						// Game stores 3 and Main Menu stores 2.
						if (gVariables.stControl.getIsSurvival())
							gameData.gotoMenu = 4;
						else
							gameData.gotoMenu = 3;
						// The chosen value is saved through setGameData before the level load.
						gVariables.setGameData();
						Application.LoadLevel(2);
						gVariables.curScene = 1;
					}
					else if (tag == "Pause_mainmenu")
					{
						btn_mainmenu.renderer.material.mainTexture = btn_1_on;
						SetPositionX(btn_mainmenu_text, 0.79f);
						SetPositionY(btn_mainmenu_text, 0.17f);

						if (gVariables.stControl.getIsSurvival())
							gameData.gotoMenu = 4;
						else
							gameData.gotoMenu = 2;
						gVariables.setGameData();
						Application.LoadLevel(2);
						gVariables.curScene = 1;
					}
					else if (tag == "Pause_music")
					{
						btn_music.renderer.material.mainTexture = btn_2_on;
						SetPositionX(btn_music_text, 0.54f);
						SetPositionY(btn_music_text, 0.4f);
						SetPositionX(btn_music_chkbox, 0.28f);
						SetPositionY(btn_music_chkbox, 0.4f);

						// The checkmark's active state is the toggle's source of truth;
						// optionMusic and gIsMusicOff are set to match its new state.
						if (btn_music_chk.activeSelf)
						{
							btn_music_chk.SetActive(false);
							gameData.optionMusic = 1;
							gVariables.gIsMusicOff = true;
						}
						else
						{
							btn_music_chk.SetActive(true);
							gameData.optionMusic = 0;
							gVariables.gIsMusicOff = false;
						}

						gVariables.setGameData();
					}
					else if (tag == "Pause_sfx")
					{
						btn_sfx.renderer.material.mainTexture = btn_2_on;
						SetPositionX(btn_sfx_text, 1.02f);
						SetPositionY(btn_sfx_text, 0.4f);
						SetPositionX(btn_sfx_chkbox, 1.29f);
						SetPositionY(btn_sfx_chkbox, 0.4f);

						// Same toggle as music, but only optionSfx is updated, with no matching
						// gVariables flag.
						if (btn_sfx_chk.activeSelf)
						{
							btn_sfx_chk.SetActive(false);
							gameData.optionSfx = 1;
						}
						else
						{
							btn_sfx_chk.SetActive(true);
							gameData.optionSfx = 0;
						}

						gVariables.setGameData();
					}
				}
			}

			// Runs on every release, including one off any button or right after a release action
			// above, so no button is left looking pressed.
			if (Input.GetMouseButtonUp(0))
			{
				btn_resume.renderer.material.mainTexture = btn_resume_on;

				btn_fixtilt.renderer.material.mainTexture = btn_1_on;
				SetPositionX(btn_fixtilt_text, 0.79f);
				SetPositionY(btn_fixtilt_text, 0.79f);

				btn_newgame.renderer.material.mainTexture = btn_1_on;
				SetPositionX(btn_newgame_text, 0.79f);
				SetPositionY(btn_newgame_text, 0.63f);

				btn_mainmenu.renderer.material.mainTexture = btn_1_on;
				SetPositionX(btn_mainmenu_text, 0.79f);
				SetPositionY(btn_mainmenu_text, 0.17f);

				btn_music.renderer.material.mainTexture = btn_2_on;
				SetPositionX(btn_music_text, 0.54f);
				SetPositionY(btn_music_text, 0.4f);
				SetPositionX(btn_music_chkbox, 0.28f);
				SetPositionY(btn_music_chkbox, 0.4f);

				btn_sfx.renderer.material.mainTexture = btn_2_on;
				SetPositionX(btn_sfx_text, 1.02f);
				SetPositionY(btn_sfx_text, 0.4f);
				SetPositionX(btn_sfx_chkbox, 1.29f);
				SetPositionY(btn_sfx_chkbox, 0.4f);
			}
		}
	}

	/// <summary>
	/// Hides the menu and starts the countdown; the pause flags are cleared later by Update.
	/// </summary>
	public void resume()
	{
		SetPositionZ(trans, 10);

		startMsg.SetActive(true);
		startSec.SetActive(true);
		isStartPhase = true;
	}
}
