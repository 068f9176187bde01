/*
 * Carries the source screen from a prepared payload into later payloads: Prepare records
 * data["source"], AddParametersTo adds it back, and Dispose clears it.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public class PaymentDetailsParameterProvider : IPrepareParameterProvider
    {
        private string sourceScreen;

        public PaymentDetailsParameterProvider()
        {
        }
 
        public void Prepare(Dictionary<string, object> data)
        {
            // Requires "source" in the prepared data, because the dictionary indexer throws when
            // the key is missing.
            sourceScreen = data["source"].ToString();
        }
        
        public void AddParametersTo(Dictionary<string, object> data)
        {
            if (!sourceScreen.IsNullOrEmpty())
            {
                data.TryAdd("source", sourceScreen);
            }
        }

        public void Dispose()
        {
            sourceScreen = null;
        }
    }
}
