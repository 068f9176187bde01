/*
 * Holds the persisted Facebook-connect bookkeeping for a player: counts of how often the connect
 * prompt was shown, closed and followed by its success screen, the linked user id, a reward flag,
 * and a reminder time with a remaining-reminder count. Newtonsoft.Json serializes the private
 * fields under short keys, while the public properties are marked JsonIgnore so each value is
 * written only once. Every setter calls Assert.InWriteMode before storing, so each change goes
 * through that check while reads do not.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class FacebookState
    {
        /// <summary>
        /// The DefaultValue attributes match the field initializers; they only affect output when
        /// the serializer's DefaultValueHandling setting consults them.
        /// </summary>
        [DefaultValue(0), JsonProperty(PropertyName = "fb_cnnct_displayed")]
        private int fbConnectDisplayedCount;

        [DefaultValue(0), JsonProperty(PropertyName = "fb_cnnct_closed")]
        private int fbConnectClosedCount;

        [DefaultValue(0), JsonProperty(PropertyName = "fb_cnnct_success_displayed")]
        private int fbConnectSuccessDisplayedCount;

        /// <summary>
        /// Starts empty, not null, until an id is stored.
        /// </summary>
        [DefaultValue(""), JsonProperty(PropertyName = "fb_id")]
        private string fbUserId = string.Empty;

        [JsonIgnore]
        public int FbConnectDisplayedCount
        {
            get
            {
                return fbConnectDisplayedCount;
            }

            set
            {
                Assert.InWriteMode();
                fbConnectDisplayedCount = value;
            }
        }

        [JsonIgnore]
        public int FbConnectClosedCount
        {
            get
            {
                return fbConnectClosedCount;
            }

            set
            {
                Assert.InWriteMode();
                fbConnectClosedCount = value;
            }
        }

        [JsonIgnore]
        public int FbConnectSuccessDisplayedCount
        {
            get
            {
                return fbConnectSuccessDisplayedCount;
            }

            set
            {
                Assert.InWriteMode();
                fbConnectSuccessDisplayedCount = value;
            }
        }

        [JsonIgnore]
        public string FbUserId
        {
            get
            {
                return fbUserId;
            }

            set
            {
                Assert.InWriteMode();
                fbUserId = value;
            }
        }

        [DefaultValue(false), JsonProperty(PropertyName = "fb_reward")]
        private bool fbRewardAvailable;

        [JsonIgnore]
        public bool FbRewardAvailable
        {
            get
            {
                return fbRewardAvailable;
            }

            set
            {
                Assert.InWriteMode();
                fbRewardAvailable = value;
            }
        }

        /// <summary>
        /// Has no DefaultValue attribute; it begins at DateTime.MinValue and is converted through
        /// UnixDateTimeConverter whenever it is read or written as JSON.
        /// </summary>
        [JsonProperty(PropertyName = "fb_reminder"), JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime fbConnectReminder = DateTime.MinValue;

        [JsonIgnore]
        public DateTime FbConnectReminder
        {
            get
            {
                return fbConnectReminder;
            }

            set
            {
                Assert.InWriteMode();
                fbConnectReminder = value;
            }
        }

        /// <summary>
        /// Starts at 5 in both the initializer and the DefaultValue attribute, so a freshly created
        /// state and one read from JSON lacking this key both hold 5.
        /// </summary>
        [DefaultValue(5), JsonProperty(PropertyName = "fb_rem_count")]
        private int fbConnectReminderCount = 5;

        [JsonIgnore]
        public int FbConnectReminderCount
        {
            get
            {
                return fbConnectReminderCount;
            }

            set
            {
                Assert.InWriteMode();
                fbConnectReminderCount = value;
            }
        }
    }
}
