/*
 * Stores and reads the time of the player's last consent through ConsentPersistenceStore.
 * LoadLastConsent chains a load coroutine into a DateTime result, and Update starts a save without
 * waiting for it; failures in either are logged as warnings.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Services;
using Log = NLog.Log;

namespace Alsanor.Adv5.Services
{
    public class ConsentState
    {
        /// <summary>
        /// Serialized as a Unix timestamp under the key consent; an unset value is DateTime's
        /// default.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("consent")]
        public DateTime LastConsent;
    }

    public class ConsentStateService
    {
        readonly Log Log = Log.Logger<ConsentStateService>();

        readonly ConsentPersistenceStore persistenceStore;
        
        public ConsentStateService()
        {
            this.persistenceStore = new ConsentPersistenceStore();
        }

        public IEnumerator<DateTime> LoadLastConsent()
        {
            // Starts as an empty state so the last step has a LastConsent to return even when the
            // load step never assigns one.
            var consentState = new ConsentState();
            
            return persistenceStore.LoadConsentState()
                .ContinueWith(consent =>
                {
                    consentState = consent;
                })
                .Catch(e =>
                {
                    Log.Warn("Unable to load consent bucket!");
                })
                .ContinueWith(() =>
                {
                    return consentState.LastConsent;
                });
        }

        public void Update(DateTime lastConsent)
        {
            var consentState = new ConsentState {LastConsent = lastConsent};

            // Started as its own coroutine, so the caller returns before the save finishes and
            // gets no result or error back.
            Coroutines.Coroutines.Start(persistenceStore.SaveConsentState(consentState).Catch(e =>
            {
                Log.Warn("Unable to save consent bucket!");
            }));
        }
    }
}
