/*
 * Loads the game's remote config through an authenticated service and keeps the raw JSON for later
 * parsing. Init builds the service and applies any AB test groups stored in PlayerPrefs. It then
 * fetches with a timeout of 5, retries once with 15 on a networking failure, and turns any other
 * failure into a custom exception. GetConfig and GetVersionConfig parse that same JSON on their
 * first call and cache the result, so they need Init to have completed. OverrideABTestGroups only
 * writes PlayerPrefs, and the groups are applied by the next Init.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.Services.ConfigServiceV2;
using Alsanor.Services.Tracking;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Foundation.Json;
using Alsanor.Core.Utilities;
using Alsanor.Core;
using UnityEngine;

public class SbsConfigService : IConfigService
{
    /// <summary>
    /// PlayerPrefs key holding AB groups forced for this device. It lasts across restarts until
    /// RevertABTestGroups deletes it.
    /// </summary>
    private const string ABTestKey = "ABGroups";

    private readonly NLog.Log Log = NLog.Log.Logger<SbsConfigService>();
    private ISbsConfigService service;
    private string json;
    private Config config;
    private SupportedVersionConfig supportedVersionConfig;

    [Inject]
    public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

    [Inject]
    public ClientConfigService ClientConfigService { protected get; set; }

    public IEnumerator Init()
    {
        ErrorAnalyticsService.AddBreadcrumb("load configs");
        Log.Info("load configs");

        service = CreateService();

        // The config cache is cleared before the stored groups are forced, so the fetch below
        // starts from an empty cache.
        if (PlayerPrefs.HasKey(ABTestKey))
        {
            string newGroups = PlayerPrefs.GetString(ABTestKey);
            service.ClearConfigCache();
            service.ForceAbTests(newGroups);
            Log.Info("Override AB test groups: {0}", newGroups);
        }

        // The order matters. CatchAndRetry sees the first failure and may start a second load.
        // HandleException then sees whatever that retry, or a first failure that is not a
        // networking one, threw. Only a successful body reaches json.
        return LoadConfigs(5)
            .Catch(CatchAndRetry)
            .Catch(HandleException)
            .ContinueWith(body => json = body);
    }

    public SupportedVersionConfig GetVersionConfig()
    {
        // Parsed only on the first call, from the json stored by Init; later calls return the same
        // object.
        if (supportedVersionConfig == null)
        {
            supportedVersionConfig = JSON.Deserialize<SupportedVersionConfig>(json);
        }

        return supportedVersionConfig;
    }

    public Config GetConfig()
    {
        if (config == null)
        {
            config = JSON.Deserialize<Config>(json);
        }

        return config;
    }

    public string ABTestGroups()
    {
        return service.AbTests;
    }

    public string PersonalisationString()
    {
        return service.PersonalizationString;
    }

    public void OverrideABTestGroups(string newGroups)
    {
        // Null or empty input is ignored, and any earlier override stays in place.
        if (string.IsNullOrEmpty(newGroups)) return;
        // Only stored here; Init reads it and forces the groups on its next run.
        PlayerPrefs.SetString(ABTestKey, newGroups);
    }

    public void RevertABTestGroups()
    {
        // Deleting the key stops Init from forcing groups. The cache is also cleared at once.
        PlayerPrefs.DeleteKey(ABTestKey);
        service.ClearConfigCache();
        Log.Info("Reverted AB test groups!");
    }

    /// <summary>
    /// Virtual so that a subclass can supply another ISbsConfigService.
    /// </summary>
    protected virtual ISbsConfigService CreateService()
    {
        string sbsGameId = AppEnvironment.GetCurrent().SBSGameId;
        String bundleVersion = ClientConfigService.GetConfigVersion();
        ISbsConfigValidation configValidation = CreateConfigValidator();

        // Fully qualified because the library class has the same name as this class.
        return new Alsanor.Services.ConfigServiceV2.SbsConfigService(
            SBS.Networking,
            sbsGameId,
            Tracking.Id,
            bundleVersion,
            AppEnvironment.GetCurrent().SBSPublicKey,
            Util.Storage(),
            configValidation,
            new DefaultSbsConfigMergeStrategy());
    }

    private IEnumerator<string> LoadConfigs(int timeout)
    {
        return service.FetchAuthenticated(timeout)
            .ContinueWith(result =>
            {
                // A fetch failure is rethrown so that the Catch handlers chained in Init receive
                // it.
                if (result.exception != null)
                {
                    throw result.exception;
                }

                string latestJson = service.GetLatestJson();
                // Empty stored JSON is treated as a failure. It is not a networking exception, so
                // it skips the retry, and HandleException clears the config cache.
                if (string.IsNullOrEmpty(latestJson))
                {
                    Debug.LogWarning("Config json is corrupted on file storage. Deleting the cache.");
                    throw new Exception("Config json is corrupted on file storage. Deleting the cache.");
                }

                return latestJson;
            });
    }

    private IEnumerator<string> CatchAndRetry(Exception exception)
    {
        // Only networking failures get the second attempt, with the longer timeout of 15. Anything
        // else is rethrown to HandleException.
        if (exception is SbsNetworkingRequestFailedException)
        {
            string message = "Timeout while loading configs, retry 2/2";
            Debug.LogWarning(message);
            ErrorAnalyticsService.AddBreadcrumb(message);
            return LoadConfigs(15);
        }

        throw exception;
    }

    private IEnumerator<string> HandleException(Exception exception)
    {
        // Networking failures become CustomNetworkException and leave the cache as it is. Every
        // other failure clears the cached config first.
        if (exception is SbsNetworkingRequestFailedException)
        {
            throw new CustomNetworkException(exception);
        }

        service.ClearConfigCache();
        throw new CustomException(exception);
    }

    private ISbsConfigValidation CreateConfigValidator()
    {
        return Alsanor.Services.ConfigServiceV2.SbsConfigValidation.singleton;
    }
}
