/*
 * Adds the player's Facebook and peer-group friend counts to a tracking payload, read from the
 * injected SocialFriendsService when AddParametersTo runs.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;
using NLog;

namespace Alsanor.Adv5.Services
{
    public class VisitFriendsParameterProvider : IPrepareParameterProvider
    {
        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        private readonly Log Log = Log.Logger<VisitFriendsParameterProvider>();

        public VisitFriendsParameterProvider()
        {
        }
        
        public void AddParametersTo(Dictionary<string, object> data)
        { 
            // TryAdd keeps any value already stored under these keys instead of replacing it.
            data.TryAdd("friends_fb", SocialFriendsService.FacebookFriendsAmount());
            data.TryAdd("friends_apg", SocialFriendsService.PeerGroupFriendsAmount());
        }
        
        public void Dispose()
        {
        }

        public void Prepare(Dictionary<string, object> data)
        {
            // Prepare stores nothing here; it only logs a warning and leaves the data untouched.
            Log.Warn("Prepare is not implemented in VisitFriendsParameterProvider");
        }
    }
}
