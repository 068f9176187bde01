// Stand-in for the MoPub Unity SDK (global namespace): the SDK start and the rewarded-video calls of MoPubAndroid.
// Calls are logged. Every ad unit answers as a MoPub test ad unit does: a request loads a video, and a
// loaded video plays to its end and gives its reward; the callbacks come through MoPubManager's events.
using System;
using System.Collections.Generic;

public static class MoPubAndroid
{
    private static readonly HashSet<string> loaded = new HashSet<string>();

    public static void InitializeSdk(string anyAdUnitId)
    {
        Record($"InitializeSdk {anyAdUnitId}");
        MoPubManager.SdkInitialized(anyAdUnitId);
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds)
    {
        Record("LoadRewardedVideoPluginsForAdUnits " + string.Join(",", rewardedVideoAdUnitIds));
    }

    public static void RequestRewardedVideo(string adUnitId, List<object> mediationSettings = null, string keywords = null,
        string userDataKeywords = null, double latitude = 99999.0, double longitude = 99999.0, string customerId = null)
    {
        Record($"RequestRewardedVideo {adUnitId} lat={latitude} long={longitude}");
        loaded.Add(adUnitId);
        MoPubManager.RewardedVideoLoaded(adUnitId);
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return loaded.Contains(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        Record($"ShowRewardedVideo {adUnitId}");
        if (!loaded.Remove(adUnitId))
        {
            MoPubManager.RewardedVideoFailedToPlay(adUnitId, "no video loaded for " + adUnitId);
            return;
        }
        MoPubManager.RewardedVideoShown(adUnitId);
        Record($"rewarded video {adUnitId} played to its end");
        MoPubManager.RewardedVideoReceivedReward(adUnitId, "reward", 1f);
        MoPubManager.RewardedVideoClosed(adUnitId);
    }

    private static void Record(string call)
    {
        Console.WriteLine("[MoPub] " + call);
    }
}
