// Stand-in for Prime31's Facebook, in-app billing and Etcetera plug-ins: nothing goes over the network.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum HTTPVerb { GET, POST }

// The Facebook session of the one local user; login opens it.
public class FacebookAndroid
{
    static string accessToken = string.Empty;
    /// <summary>
    /// The app id is ignored here, while the real plug-in uses it to set up the Facebook SDK.
    /// </summary>
    public static void init(string appId) { }
    public static void login() { accessToken = "local-access-token-" + Facebook.userId; }
    public static bool isSessionValid() { return accessToken != string.Empty; }
    public static string getAccessToken() { return accessToken; }
    public static void logout() { accessToken = string.Empty; }
}

// Graph requests answered from what is kept here: the local user (FB_USER_ID, FB_USER_NAME) and the posted scores.
public class Facebook
{
    static readonly Facebook theInstance = new Facebook();
    static readonly Dictionary<string, string> names = new Dictionary<string, string>();
    static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public static Facebook instance { get { return theInstance; } }
    public static string userId { get { return Environment.GetEnvironmentVariable("FB_USER_ID") ?? "100001"; } }
    public static string userName { get { return Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Player"; } }

    // Keeps a user's score, as another player's postScore would.
    public static void addScore(string userId, string userName, int score)
    {
        names[userId] = userName;
        scores[userId] = score;
    }

    public static void reset()
    {
        names.Clear();
        scores.Clear();
        FacebookAndroid.logout();
    }

    /// <summary>
    /// The secret is ignored and no request is made; the token is built from the app id alone.
    /// </summary>
    public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
    {
        completionHandler(appId + "|local-app-token");
    }

    /// <summary>
    /// The verb is ignored here: a POST to any path holding "/scores" still answers with the kept
    /// scores, highest first (30 before 10), rather than sending a Graph request.
    /// </summary>
    public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
    {
        if (path == "/me")
        {
            completionHandler(null, User(userId, userName));
        }
        else if (path.Contains("/scores"))
        {
            List<string> ids = new List<string>(scores.Keys);
            ids.Sort((x, y) => scores[y].CompareTo(scores[x]));
            ArrayList data = new ArrayList();
            foreach (string id in ids)
            {
                Hashtable entry = new Hashtable();
                entry["score"] = scores[id];
                entry["user"] = User(id, names[id]);
                data.Add(entry);
            }
            Hashtable reply = new Hashtable();
            reply["data"] = data;
            completionHandler(null, reply);
        }
        else
        {
            completionHandler("unknown path " + path, null);
        }
    }

    /// <summary>
    /// Nothing is posted; the handler always gets "posted".
    /// </summary>
    public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
    {
        completionHandler(null, "posted");
    }

    public void postScore(string userId, int score, Action<bool> completionHandler)
    {
        string name;
        if (userId == Facebook.userId) name = userName;
        else if (!names.TryGetValue(userId, out name)) name = userId;
        addScore(userId, name, score);
        completionHandler(true);
    }

    static Hashtable User(string id, string name)
    {
        Hashtable user = new Hashtable();
        user["id"] = id;
        user["name"] = name;
        return user;
    }
}

// Billing is supported, but nothing is paid here: every purchase answers cancelled.
public class IABAndroid
{
    public static void init(string publicKey)
    {
        if (IABAndroidManager.billingSupportedEvent != null) IABAndroidManager.billingSupportedEvent(true);
    }

    public static void purchaseProduct(string productId)
    {
        if (IABAndroidManager.purchaseCancelledEvent != null) IABAndroidManager.purchaseCancelledEvent(productId, "cancelled");
    }
}

public class IABAndroidManager : MonoBehaviour
{
    public static Action<bool> billingSupportedEvent;
    public static Action<string, string> confirmationFailedEvent;
    public static Action<string, string> purchaseCancelledEvent;
    public static Action<string> purchaseFailedEvent;
    public static Action<string, string> purchaseSucceededEvent;
}

// The store's review dialog: nothing shows; a line says it was asked for.
public class EtceteraAndroid
{
    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
        Console.WriteLine("[review] the store's review prompt would show here");
    }
}
