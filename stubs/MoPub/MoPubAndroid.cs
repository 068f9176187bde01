// Stand-in for the MoPub Unity SDK (global namespace): the rewarded-video calls of MoPubAndroid.
// Requests are recorded in Calls; no ad network is reached, so no ad ever loads or shows.
using System;
using System.Collections.Generic;

public static class MoPubAndroid
{
    public static readonly List<string> Calls = new List<string>();

    public static void RequestRewardedVideo(string adUnitId, List<object> mediationSettings = null, string keywords = null,
        string userDataKeywords = null, double latitude = 99999.0, double longitude = 99999.0, string customerId = null)
    {
        Record($"RequestRewardedVideo {adUnitId} lat={latitude} long={longitude}");
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        Record($"ShowRewardedVideo {adUnitId}");
    }

    private static void Record(string call)
    {
        Calls.Add(call);
        Console.WriteLine("[MoPub] " + call);
    }
}
