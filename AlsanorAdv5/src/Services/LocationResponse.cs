/*
 * Read-only view of a location lookup result: a country code, a timezone and a UTC offset. These
 * are held in private fields marked for Unity serialization, and nothing in this class sets them.
 */
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class LocationResponse
    {
        [SerializeField]
        private string country_code;
        public string CountryCode { get { return country_code; } }

        [SerializeField]
        private string timezone;
        public string Timezone { get { return timezone; } }

        [SerializeField]
        private int utc_total_offset;
        public int UTCTotalOffset { get { return utc_total_offset; } }
    }
}
