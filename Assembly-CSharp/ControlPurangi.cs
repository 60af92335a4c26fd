/*
 * Drives a one-shot special ability from an on-screen icon: a tap inside a small square around the
 * icon, or the space key, spends one gameData.spPurangi charge, sets gVariables.purangiPhase to 1
 * and starts two coroutines side by side. playPurangi runs a fixed timeline that flashes a
 * full-screen cover, raises gVariables.gCurSpeed, flies the purangi sprite in, then restores speed
 * and positions and sets purangiPhase back to 0. playLightening spawns lightning sprites on its
 * own schedule. Update reads purangiPhase each frame: while it is non-zero it slides the sprite
 * toward x -0.3, and otherwise it switches the icon between its active and inactive animations
 * from charges, boss phase and survival use. The closing white flash is faded by Update through
 * cAlpha and whiteoutPhase, which the coroutine sets.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ControlPurangi : MonoBehaviour {
    public AudioClip acPurangi;
    public Transform lightningSprite;
    public Transform pina;
    public Transform purumi;
    public Transform overlayTransform;
    public Transform purangiTransform;
    public GameObject flame;
    public GameObject purangiObj;
    public GameObject blackBackground;
    public GameObject fogObj;
    public GameObject purangiStart;
    public GameObject purangiEnd;
    public GameObject zipLineObj;
    public GameObject trailObj;
    public GameObject dist_face;
    public Texture2D pinaFace_default;
    public Texture2D pinaFace_purangi;
    public Texture2D black;
    public Texture2D white;
    /// <summary>
    /// Animation components looked up in Start from the GameObject fields above; Start has to run
    /// before Update or either coroutine uses them.
    /// </summary>
    private tk2dAnimatedSprite FogAnim;
    private tk2dAnimatedSprite PurangiAnim;
    private tk2dAnimatedSprite ZipLineAnim;
    private tk2dAnimatedSprite PurangiStartAnim;
    private tk2dAnimatedSprite PurangiEndAnim;
    private tk2dAnimatedSprite PurangiTrailAnim;
    private tk2dAnimatedSprite anim;
    private int count;
    private Vector3 touchP;
    /// <summary>
    /// Icon world position, cached at the start of each Update and used as the centre of the tap
    /// hit box.
    /// </summary>
    private Vector3 position;
    /// <summary>
    /// Alpha of the closing white flash: set to 1 by playPurangi and lowered by 2 per second in
    /// Update, so the fade lasts about 0.5 seconds.
    /// </summary>
    private float cAlpha;
    /// <summary>
    /// Fade state shared with playPurangi: 2 means fading, 1 means the cover still has to be reset,
    /// 0 means idle.
    /// </summary>
    private int whiteoutPhase;
    private Transform trans;
    /// <summary>
    /// Records which of the two icon animations was last played, so Update calls Play only on a
    /// change instead of restarting the clip every frame.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// Set when a charge is spent in survival mode; while it is true the phase-0 branch only makes
    /// the icon inactive and reads no input. Within this class only Start clears it.
    /// </summary>
    public bool isUsedInSurvival;
    
    public void Start()
    {
        FogAnim = (tk2dAnimatedSprite)fogObj.GetComponent(typeof(tk2dAnimatedSprite));
        PurangiAnim = (tk2dAnimatedSprite)purangiObj.GetComponent(typeof(tk2dAnimatedSprite));
        ZipLineAnim = (tk2dAnimatedSprite)zipLineObj.GetComponent(typeof(tk2dAnimatedSprite));
        PurangiStartAnim = (tk2dAnimatedSprite)purangiStart.GetComponent(typeof(tk2dAnimatedSprite));
        PurangiEndAnim = (tk2dAnimatedSprite)purangiEnd.GetComponent(typeof(tk2dAnimatedSprite));
        PurangiTrailAnim = (tk2dAnimatedSprite)trailObj.GetComponent(typeof(tk2dAnimatedSprite));
        anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
        // Starting as true means the first Update in a normal game with charges does not replay
        // purangi_active.
        isActive = true;
        flame.SetActive(false);
        trans = transform;
        isUsedInSurvival = false;
    }
    
    public void Update()
    {
        position = trans.position;
        
        // The fade is handled before the pause and game-over checks, so neither of them stops it.
        if(whiteoutPhase > 1)
        {
            cAlpha -= Time.deltaTime * 2;
            var color = blackBackground.renderer.material.color;
            color.a = cAlpha;
            blackBackground.renderer.material.color = color;
            // Example: starting from 1 and falling by 2 per second, cAlpha goes below zero after
            // about 0.5 seconds; the cover is then reset on the following frame through the else
            // branch.
            if(!(cAlpha >= 0))
            {
                whiteoutPhase = 1;
            }
        }
        else
        {
            if(whiteoutPhase > 0)
            {
                blackBackground.renderer.material.mainTexture = black;
                var color = blackBackground.renderer.material.color;
                color.a = 0;
                blackBackground.renderer.material.color = color;
                var coverPos = blackBackground.transform.position;
                coverPos.z = 3;
                blackBackground.transform.position = coverPos;
                whiteoutPhase = 0;
            }
        }
        
        // While paused, only the icon animation is stopped; the Playing check below restarts it on
        // the first unpaused frame.
        if(gVariables.gIsPauseMode)
        {
            anim.Stop();
        }
        else
        {
            if(!anim.Playing)
            {
                anim.Play();
            }
            
            // On game over the rest of Update is skipped, so no input is read and the icon
            // animation is not changed.
            if(gVariables.gIsGameOver)
            {
                return;
            }
            
            // While the ability runs, the sprite moves right at 2.5 units per second and is held
            // at x -0.3. Example: once playPurangi places it at -2.5, it reaches -0.3 after 2.2 /
            // 2.5 = 0.88 seconds.
            if(0 != gVariables.purangiPhase)
            {
                if(purangiTransform.position.x >= -0.3f)
                {
                    var purangiPos = purangiTransform.position;
                    purangiPos.x = -0.3f;
                    purangiTransform.position = purangiPos;
                }
                else
                {
                    var purangiPos = purangiTransform.position;
                    purangiPos.x += 2.5f * Time.deltaTime;
                    purangiTransform.position = purangiPos;
                }
            }
            else
            {
                // In survival mode a single use keeps the icon inactive for as long as
                // isUsedInSurvival stays true.
                if(isUsedInSurvival)
                {
                    if(isActive)
                    {
                        isActive = false;
                        anim.Play("purangi_inactive");
                    }
                    
                }
                else
                {
                    // Input is read only while gVariables.bossPhase is 0; a positive bossPhase
                    // makes the icon inactive, and a negative value changes nothing in this
                    // branch.
                    if(gVariables.bossPhase == 0)
                    {
                        if(!isActive)
                        {
                            isActive = true;
                            anim.Play("purangi_active");
                        }
                        
                        if(Input.GetMouseButtonDown(0))
                        {
                            touchP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            // The hit box reaches 0.15 world units on each side of the icon's
                            // centre, with strict bounds, compared against the click converted
                            // through Camera.main. purangiPhase is not tested here because this
                            // branch runs only while it is 0.
                            if(touchP.x > (position.x - 0.15f) && touchP.x < (position.x + 0.15f) && touchP.y > (position.y - 0.15f) && touchP.y < (position.y + 0.15f) && gameData.spPurangi > 0 && !gVariables.pinaSpecialPhase)
                            {
                                gameData.spPurangi = gameData.spPurangi - 1;
                                // From the next frame this moves Update into the sliding branch;
                                // playPurangi later sets it to 2 and back to 0.
                                gVariables.purangiPhase = 1;
                                StartCoroutine(playPurangi());
                                StartCoroutine(playLightening());
                                gVariables.setGameData();
                                if(gVariables.stControl.getIsSurvival())
                                {
                                    isUsedInSurvival = true;
                                }
                                
                            }
                            
                        }
                        
                        // Space does the same as a tap with no position test; both are checked in
                        // one frame, so space is refused once a tap has set purangiPhase, and a
                        // tap and space in the same frame spend one charge.
                        if(Input.GetKeyDown("space"))
                        {
                            if(gameData.spPurangi > 0 && !gVariables.pinaSpecialPhase && gVariables.purangiPhase == 0)
                            {
                                gameData.spPurangi = gameData.spPurangi - 1;
                                gVariables.purangiPhase = 1;
                                StartCoroutine(playPurangi());
                                StartCoroutine(playLightening());
                                gVariables.setGameData();
                                if(gVariables.stControl.getIsSurvival())
                                {
                                    isUsedInSurvival = true;
                                }
                                
                            }
                            
                        }
                        
                    }
                    else
                    {
                        if(gVariables.bossPhase > 0 && isActive)
                        {
                            isActive = false;
                            anim.Play("purangi_inactive");
                        }
                        
                    }
                    
                    // In normal mode this runs after the boss and input checks, even during a boss
                    // fight: with no charges left and no ability running, the icon is made
                    // inactive.
                    if(gameData.spPurangi == 0 && isActive && gVariables.purangiPhase == 0)
                    {
                        isActive = false;
                        anim.Play("purangi_inactive");
                    }
                    else
                    {
                        // isUsedInSurvival and bossPhase are checked so a remaining charge does not
                        // re-enable the icon after a survival use or during a boss fight.
                        if(gameData.spPurangi > 0 && !isActive && !isUsedInSurvival && gVariables.bossPhase == 0)
                        {
                            isActive = true;
                            anim.Play("purangi_active");
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    
    /// <summary>
    /// Total timeline is about 6.65 seconds (0.35 + 0.05 + 0.5 + 5.5 + 0.25); each yield hands
    /// control back to Update, which moves the sprite according to the purangiPhase this coroutine
    /// sets.
    /// </summary>
    public IEnumerator playPurangi() {
        if(!gVariables.stControl.getIsSurvival())
        {
            // The distance face is swapped only outside survival mode and is restored under the
            // same test at the end.
            dist_face.renderer.material.mainTexture = pinaFace_purangi;
        }
        
        if(gameData.optionSfx == 0)
        {
            audio.PlayOneShot(acPurangi);
        }
        
        PurangiStartAnim.Play();
        PurangiTrailAnim.Play();
        // The fly animation starts at frame 8 rather than at its first frame.
        PurangiAnim.PlayFromFrame("purangi_fly", 8);
        yield return new WaitForSeconds(0.35f);
        var iconPos = trans.position;
        iconPos.z = -9.5f;
        trans.position = iconPos;
        // After 0.35 seconds the icon, overlay and cover are moved in z, and the cover shows the
        // white texture for 0.05 seconds as a flash before purangiPhase becomes 2.
        flame.SetActive(true);
        var overlayPos = overlayTransform.transform.position;
        overlayPos.z = 2f;
        overlayTransform.transform.position = overlayPos;
        var coverPos = blackBackground.transform.position;
        coverPos.z = 0.0001f;
        blackBackground.transform.position = coverPos;
        blackBackground.renderer.material.mainTexture = white;
        gVariables.purangiPhase = 2;
        yield return new WaitForSeconds(0.05f);
        // The cover then switches to black with alpha 0 at z -5, so during the flight it stays in
        // place but shows nothing.
        blackBackground.renderer.material.mainTexture = black;
        var color = blackBackground.renderer.material.color;
        color.a = 0;
        blackBackground.renderer.material.color = color;
        coverPos = blackBackground.transform.position;
        coverPos.z = -5;
        blackBackground.transform.position = coverPos;
        // Game speed is 5 for the flight, and the sprite restarts at x -2.5, from where Update
        // slides it to -0.3.
        gVariables.gCurSpeed = 5f;
        var purangiPos = purangiTransform.position;
        purangiPos.x = -2.5f;
        purangiTransform.position = purangiPos;
        FogAnim.PlayFromFrame("purangi_fog", 1);
        yield return new WaitForSeconds(0.5f);
        ZipLineAnim.Play();
        // The zip line starts 0.9 seconds into the sequence and runs for 5.5 seconds before the
        // end animation plays.
        yield return new WaitForSeconds(5.5f);
        PurangiEndAnim.Play("purangi_end");
        yield return new WaitForSeconds(0.25f);
        coverPos = blackBackground.transform.position;
        coverPos.z = 0.0001f;
        blackBackground.transform.position = coverPos;
        // The closing flash uses a white texture at full white colour; setting cAlpha to 1 and
        // whiteoutPhase to 2 hands the fade over to Update.
        blackBackground.renderer.material.mainTexture = white;
        blackBackground.renderer.material.color = Color.white;
        coverPos = blackBackground.transform.position;
        coverPos.z = -5;
        blackBackground.transform.position = coverPos;
        cAlpha = 1f;
        whiteoutPhase = 2;
        // Speed is restored and purangiPhase cleared in the same frame, so from the next frame
        // Update returns to the icon-state branch and input can be read again.
        gVariables.gCurSpeed = gVariables.gNormalSpeed;
        gVariables.purangiPhase = 0;
        purangiPos = purangiTransform.position;
        purangiPos.x = -4f;
        purangiTransform.position = purangiPos;
        overlayPos = overlayTransform.transform.position;
        overlayPos.z = -1.5f;
        overlayTransform.transform.position = overlayPos;
        PurangiAnim.Stop();
        ZipLineAnim.SetFrame(0);
        ZipLineAnim.Stop();
        PurangiTrailAnim.Stop();
        // These gVariables values are set for code outside this class; nothing here reads them.
        gVariables.gSpecialPhase = 4;
        gVariables.gSPElapsed = 2f;
        gVariables.gPurangiPhase = true;
        // Purumi and Pina are placed one unit left of gVariables.normalPurumiX and
        // gVariables.minDistanceFromCenter.
        var purumiPos = purumi.position;
        purumiPos.x = gVariables.normalPurumiX - 1;
        purumi.position = purumiPos;
        var pinaPos = pina.position;
        pinaPos.x = gVariables.minDistanceFromCenter - 1;
        pina.position = pinaPos;
        flame.SetActive(false);
        if(!gVariables.stControl.getIsSurvival())
        {
            dist_face.renderer.material.mainTexture = pinaFace_default;
        }
        
        yield break;
    }
    
    /// <summary>
    /// Spawns 19 copies of lightningSprite at fixed positions with fixed gaps; the last one appears
    /// 6.2 seconds after start, before playPurangi's 6.65-second timeline ends. No game state is
    /// checked, so each spawn depends only on elapsed time.
    /// </summary>
    public IEnumerator playLightening() {
        yield return new WaitForSeconds(0.7f);
        Instantiate(lightningSprite, new Vector3(-1, 0.7f, -1), Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        Instantiate(lightningSprite, new Vector3(0.2f, 1.3f, -0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.6f);
        Instantiate(lightningSprite, new Vector3(-0.5f, 0.9f, -0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(lightningSprite, new Vector3(1.2f, 1.55f, -0.15f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(0.1f, 1.0f, -0.7f), Quaternion.identity);
        yield return new WaitForSeconds(0.8f);
        Instantiate(lightningSprite, new Vector3(-1.3f, 0.9f, -0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        Instantiate(lightningSprite, new Vector3(-0.5f, 0.8f, -0.9f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(lightningSprite, new Vector3(0, 1.4f, -0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(0.5f, 1.0f, -0.7f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(-0.5f, 0.85f, -0.85f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        Instantiate(lightningSprite, new Vector3(0.7f, 1, -0.7f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(-0.2f, 0.85f, -0.85f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(lightningSprite, new Vector3(0.5f, 1.3f, -0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        Instantiate(lightningSprite, new Vector3(0, 1.4f, -0.3f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(-0.5f, 0.85f, -0.85f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(lightningSprite, new Vector3(-1, 1.3f, -0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(0.7f, 1, -0.7f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        Instantiate(lightningSprite, new Vector3(-0.2f, 0.85f, -0.85f), Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        Instantiate(lightningSprite, new Vector3(1.1f, 1.3f, -0.4f), Quaternion.identity);
        yield break;
    }
    
    public void Main()
    {
    }
    
}
