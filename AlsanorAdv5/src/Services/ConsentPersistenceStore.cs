/*
 * Reads and writes the consent state as JSON in the key-value bucket named by Bucket. Loading uses
 * the authenticated user's id and yields a fresh ConsentState when the bucket is empty; saving
 * serializes the state and writes it with FormatVersion, keeping the local copy on conflict.
 */
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using Log = NLog.Log;

namespace Alsanor.Adv5.Services
{
    class ConsentPersistenceStore
    {
        private const string Bucket = "z_consent";
        private const int FormatVersion = 1;

        readonly NLog.Log Log = NLog.Log.Logger<ConsentPersistenceStore>();

        public IEnumerator<ConsentState> LoadConsentState()
        {
            // Fetched once when the coroutine is built, so both read attempts use the same user
            // id.
            var userId = SBS.Authentication.GetUserContext().user_id;

            Log.Info("Read SBS bucket: {0}", Bucket);
            
            return SBS.KeyValueStore.ReadFromBucket(Bucket, userId, 3)
                .Catch(exception => SBS.KeyValueStore.ReadFromBucket(Bucket, userId, 6))
                .ContinueWith(result =>
                    result.IsEmpty() ?
                        new ConsentState() :
                        JSON.Deserialize<ConsentState>(result.Data.Data));
        }

        public System.Collections.IEnumerator SaveConsentState(ConsentState state)
        {
            var jsonConsentState = JSON.Serialize(state);

            Log.Info("Save SBS bucket: {0}, {1}", Bucket, jsonConsentState);
            
            return SBS.KeyValueStore.WriteJsonToBucket(
                Bucket,
                jsonConsentState,
                FormatVersion,
                // We don't care about conflicts, since we should never be able to
                // set a consent in parallel
                (data, serverData) => data,
                null
            );
        }
    }
}
