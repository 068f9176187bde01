/*
 * Sends game events to the tracking SDK and supplies the parameters that go with every event. Init
 * registers this object with Tracking as its parameter provider, so the SDK calls AddParametersTo.
 * That method copies the userInfo identity keys and then asks each default provider in turn. Track
 * merges any data staged by Prepare for the same call name with the data of the call itself.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Services;
using Alsanor.Services.Tracking;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Tracks the game's events through the SBS tracking SDK. Every event carries the user's
    /// identity (SBS user id, Facebook id, A/B groups, personalisation) and the parameters of the
    /// default providers registered with AddDefaultParameterProvider. Data given to Prepare for a
    /// call is added to the next Track of that call.
    /// </summary>
    public class SBSTrackingService : ITrackingService, IParameterProvider
    {
        const string DefaultGameId = "adv5";

        readonly NLog.Log Log = NLog.Log.Logger<SBSTrackingService>();

        readonly List<IParameterProvider> defaultParameterProviders = new List<IParameterProvider>();
        readonly Dictionary<string, object> userInfo = new Dictionary<string, object>();
        /// <summary>
        /// Holds staged event data per call name; each entry is consumed by the next Track with
        /// that name.
        /// </summary>
        readonly Dictionary<string, Dictionary<string, object>> preparedData = new Dictionary<string, Dictionary<string, object>>();

        [Inject] public InjectionService InjectionService { protected get; set; }

        protected bool IsGameStateInitialized { get; private set; }

        public virtual void Init()
        {
            Tracking.Init(SBS.GameId ?? DefaultGameId, this);
            Log.Debug("Tracking initialised with id {0}", Tracking.Id);
        }

        public void Prepare(string callName, Dictionary<string, object> data = null)
        {
            // The data is copied, so later changes to the caller's dictionary do not reach the
            // event. A second Prepare for the same call name replaces the first.
            preparedData[callName] = data == null ? new Dictionary<string, object>() : new Dictionary<string, object>(data);
        }

        public void Track(string callName, Dictionary<string, object> data = null)
        {
            var eventData = new Dictionary<string, object>();
            Dictionary<string, object> prepared;
            // Prepared data is removed as it is read, so it goes with one event only. Call data is
            // written after it and wins on a shared key: Prepare("buy", {a:1, b:2}) followed by
            // Track("buy", {b:3}) sends {a:1, b:3}. A second Track("buy") gets none of the
            // prepared data.
            if (preparedData.TryGetValue(callName, out prepared))
            {
                preparedData.Remove(callName);
                foreach (var pair in prepared)
                {
                    eventData[pair.Key] = pair.Value;
                }
            }

            if (data != null)
            {
                foreach (var pair in data)
                {
                    eventData[pair.Key] = pair.Value;
                }
            }

            Tracking.Track(callName, eventData);
        }

        public void TrackFunnel(FunnelTrackingStep step, bool optional = false)
        {
            // This goes through Track, so data prepared for "funnel" is merged in, while step,
            // step_name and optional take precedence over it.
            Track("funnel", new Dictionary<string, object>
            {
                { "step", step.GetStepNumber() },
                { "step_name", step.GetStepDescription() },
                { "optional", optional }
            });
        }

        public void UpdateUserInfo(string userId)
        {
            userInfo["sbs_user_id"] = userId;
        }

        public virtual void GameStateInitialized()
        {
            IsGameStateInitialized = true;
        }

        public virtual void AdjustInitialized()
        {
            AddDefaultParameterProvider(InjectionService.Inject(new AdjustParameterProvider()));
        }

        public void SetFacebookId(string facebookId)
        {
            userInfo["fb_id"] = facebookId;
        }

        public void ResetFacebookId()
        {
            // Removing the key, rather than setting it to null, leaves fb_id out of later events.
            userInfo.Remove("fb_id");
        }

        public void SetAbTestGroups(string abTestGroups)
        {
            userInfo["ab_groups"] = abTestGroups;
        }

        public void SetPersonalisationString(string personalisationString)
        {
            userInfo["personalisation"] = personalisationString;
        }

        /// <summary>
        /// The parameters that every payment validation sends along: the user's identity and the
        /// tracking id of the install.
        /// </summary>
        public Dictionary<string, object> PaymentDefaultParameters()
        {
            // Returns a copy, so the caller can add to it without changing userInfo.
            var data = new Dictionary<string, object>(userInfo);
            data["tracking_id"] = Tracking.Id;
            return data;
        }

        public void AddDefaultParameterProvider(IParameterProvider provider)
        {
            // Contains keeps the same provider from being registered twice.
            if (!defaultParameterProviders.Contains(provider))
            {
                defaultParameterProviders.Add(provider);
            }
        }

        public void RemoveDefaultParameterProvider(IParameterProvider provider)
        {
            defaultParameterProviders.Remove(provider);
        }

        /// <summary>
        /// Called by the tracking SDK for every event.
        /// </summary>
        public void AddParametersTo(Dictionary<string, object> data)
        {
            foreach (var pair in userInfo)
            {
                data[pair.Key] = pair.Value;
            }

            // ToArray takes a snapshot, so a provider that adds or removes providers during the
            // loop does not break the enumeration. Providers run after userInfo and can overwrite
            // its keys.
            foreach (IParameterProvider provider in defaultParameterProviders.ToArray())
            {
                provider.AddParametersTo(data);
            }
        }

        public virtual void Dispose()
        {
            // userInfo survives Dispose; only the providers and the staged data are dropped.
            defaultParameterProviders.Clear();
            preparedData.Clear();
        }
    }
}
