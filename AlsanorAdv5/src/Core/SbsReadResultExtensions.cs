/*
 * A key-value read counts as empty when it has no data, an empty payload, or only the empty JSON
 * object "{}".
 */
using Alsanor.Services.KeyValueStore;

namespace Alsanor.Adv5.Core {
    public static class SbsReadResultExtensions {
        public static bool IsEmpty(this SbsReadResult result) {
            return result.Data == null || string.IsNullOrEmpty(result.Data.Data) || result.Data.Data == "{}";
        }
    }
}
