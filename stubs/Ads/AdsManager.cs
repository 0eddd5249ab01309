// Stand-in for the ad SDK wrapper: records banner and interstitial calls; shows nothing.
using System.Collections.Generic;

public static class AdsManager
{
    /// <summary>Whether ads may be shown in this region.</summary>
    public static bool ShowAds = true;
    public static readonly List<string> Calls = new List<string>();
    static AdsManager() { UnityEngine.Host.resetActions += () => { Calls.Clear(); ShowAds = true; }; }

    public static void DestoryBanner() { Calls.Add("DestoryBanner"); }
    public static void InitBanner() { Calls.Add("InitBanner"); }
    public static void InitIntl() { Calls.Add("InitIntl"); }
    public static void SHowIntl(string placement) { Calls.Add("SHowIntl " + placement); }
}
