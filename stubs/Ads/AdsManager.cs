// Stand-in for the ad SDK wrapper: records banner, interstitial and rewarded-video calls; shows
// nothing.
using System;
using System.Collections.Generic;

public static class AdsManager
{
    /// <summary>Whether ads may be shown in this region.</summary>
    public static bool ShowAds = true;
    public static readonly List<string> Calls = new List<string>();
    static Action rewardedVideoWatched;
    static AdsManager() { UnityEngine.Host.resetActions += () => { Calls.Clear(); ShowAds = true; rewardedVideoWatched = null; }; }

    /// <summary>Asks for a rewarded video; onWatched runs only when the host says it was watched.</summary>
    public static void ShowRewardedVideo(Action onWatched) { Calls.Add("ShowRewardedVideo"); rewardedVideoWatched = onWatched; }
    /// <summary>The host's part: the player watched the video to its end.</summary>
    public static void WatchRewardedVideo() { var a = rewardedVideoWatched; rewardedVideoWatched = null; a?.Invoke(); }

    public static void DestoryBanner() { Calls.Add("DestoryBanner"); }
    public static void InitBanner() { Calls.Add("InitBanner"); }
    public static void InitIntl() { Calls.Add("InitIntl"); }
    public static void SHowIntl(string placement) { Calls.Add("SHowIntl " + placement); }
}
