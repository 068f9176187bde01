/*
 * Disposable analytics tracking in which calls are named by string and carry optional data, null
 * by default, and can be prepared or tracked. Funnel steps have their own call with an optional
 * flag. User id, Facebook id, A/B test groups and personalisation string are set separately, and
 * GameStateInitialized and AdjustInitialized mark two startup points. PaymentDefaultParameters
 * returns a dictionary, and ResetFacebookId clears the Facebook id.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public interface ITrackingService : IDisposable
    {
        void Init();

        void Prepare(string callName, Dictionary<string, object> data = null);

        void Track(string callName, Dictionary<string, object> data = null);

        void TrackFunnel(FunnelTrackingStep step, bool optional = false);

        void UpdateUserInfo(string userId);

        void GameStateInitialized();

        void AdjustInitialized();

        void SetFacebookId(string facebookId);

        void SetAbTestGroups(string abTestGroups);

        void SetPersonalisationString(string personalisationString);

        Dictionary<string, object> PaymentDefaultParameters();

        void ResetFacebookId();
    }
}
