// Stand-in for the Tapjoy offer wall and display ads: nothing shows and nothing is earned.
using System;

public class TapjoyPlugin
{
    public static void GetDisplayAd() { }
    public static void GetTapPoints() { }
    public static void HideDisplayAd() { }
    public static void ShowOffersWithCurrencyID(string currencyID, bool selector)
    {
        Console.WriteLine("Tapjoy: the offer wall would show here (currency " + currencyID + ")");
    }
}
