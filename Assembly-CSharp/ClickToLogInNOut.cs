using UnityEngine;
using System.Collections;

public class ClickToLogInNOut : MonoBehaviour {
    public int targetSfx;
    static public int targetSfxStatic;
    
    // Set while a login is asked for and the session is not open yet.
    [System.NonSerialized]
    public static bool loginFlag;
    
    /// <summary>
    /// Signs out when a session is open, otherwise signs in; the menu is shown again so its
    /// sign-out label follows the session.
    /// </summary>
    public virtual void OnClick () {
        if(targetSfx != 0)
        {
        	targetSfxStatic = targetSfx;
            PlaySfx.play(targetSfxStatic);
        }
        if(FacebookAndroid.isSessionValid())
        {
            FacebookAndroid.logout();
            FBdata.accessToken = FBdata.userId = FBdata.userName = string.Empty;
            TitleMain.curShowing = 0;
        }else{
            loginFlag = true;
            doLogin();
        }
    }
    
    public virtual void Update () {
        if(loginFlag && FacebookAndroid.isSessionValid())
        {
            loginFlag = false;
            getAccessToken();
            TitleMain.curShowing = 0;
        }
    }
    
    public static void doLogin () {
        FacebookAndroid.login();
    }
    
    public static void getAccessToken () {
        FBdata.accessToken = FacebookAndroid.getAccessToken();
        getUserId();
    }
    
    public static void getUserId () {
        Facebook.instance.graphRequest("/me", HTTPVerb.GET, CompilerGenerated.HashtableArgumentAdapter.Adapt(new HashtableCallback(meHandler)));
    }
    
    public static void meHandler (string error, Hashtable me) {
        if(error == null)
        {
            FBdata.userId = me["id"].ToString();
            FBdata.userName = me["name"].ToString();
        }
    }
}
