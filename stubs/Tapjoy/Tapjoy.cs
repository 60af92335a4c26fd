// Stand-in for the Tapjoy offer wall and display ads: nothing shows; the points earned are 0 unless a test sets them.
using System;
using UnityEngine;

public class TapjoyPlugin
{
    // The points earned and not spent; only a test's own call sets them.
    public static int tapPoints;
    // The object whose TapPointsLoaded hears the balance, as the plug-in's messages reach the game.
    static string handler;

    public static void SetCallbackHandler(string handlerName) { handler = handlerName; }
    public static void GetDisplayAd() { }
    public static void GetTapPoints()
    {
        GameObject go = handler != null ? Engine.Find(handler) : null;
        if (go) go.SendMessage("TapPointsLoaded", tapPoints.ToString());
    }
    public static void SpendTapPoints(int points) { tapPoints -= points; }
    public static void HideDisplayAd() { }
    public static void ShowOffersWithCurrencyID(string currencyID, bool selector)
    {
        Console.WriteLine("Tapjoy: the offer wall would show here (currency " + currencyID + ")");
    }
}
