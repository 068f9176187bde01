/*
 * JSON shape of one mailbox message: its type, sender, reward and expiry, plus optional story and
 * notification sections whose presence the mailbox queries test. The notification section carries
 * start and end times read as Unix timestamps, day ranges counted from first login, a
 * days-since-last-login threshold and a scene unlock point.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MailboxMessageConfig
    {
        [JsonProperty("type")]
        public MailboxMessageType Type;

        [JsonProperty("sender")]
        public string Sender;

        [JsonProperty("reward")]
        public RewardConfig Reward;

        [JsonProperty("story")]
        public MailboxStoryMessageConfig StoryConfig;

        [JsonProperty("notification")]
        public MailboxNotifcationMessageConfig NotificationConfig;

        [JsonProperty("expires")]
        public int ExpirationDays;

        public class MailboxStoryMessageConfig
        {
            [JsonProperty("id")]
            public int Id;

            [JsonProperty("unlock_scene")]
            public string UnlockScene;

            [JsonProperty("unlock_clue")]
            public int UnlockClue;

            [JsonProperty("bg")]
            public string BackgroundScene;
        }

        public class MailboxNotifcationMessageConfig
        {
            /// <summary>
            /// Marks that no last-login trigger is configured; the extension checks compare against
            /// this value.
            /// </summary>
            public const int LastLoginDefaultValue = -1;

            public MailboxNotifcationMessageConfig() { }

            [JsonProperty("name")]
            public string Name = string.Empty;

            /// <summary>
            /// A MinValue start means there is no time window, and the extension checks treat it
            /// that way; the MaxValue default for EndTime leaves a window open-ended.
            /// </summary>
            [JsonConverter(typeof(UnixDateTimeConverter))]
            [JsonProperty("start")]
            public DateTime StartTime = DateTime.MinValue;

            [JsonConverter(typeof(UnixDateTimeConverter))]
            [JsonProperty("end")]
            public DateTime EndTime = DateTime.MaxValue;

            [JsonProperty("spend_delta")]
            public int SpendDelta;

            [JsonProperty("color")]
            public string ColorHex;

            /// <summary>
            /// Defaults to an empty list, so a missing key gives no first-login ranges.
            /// </summary>
            [JsonProperty("first_login")]
            [JsonConverter(typeof(IntRangeConverter))]
            public List<IntRange> DayRangesSinceFirstLogin = new List<IntRange>();

            [JsonProperty("last_login")]
            public int DaysSinceLastLogin = LastLoginDefaultValue;

            [JsonProperty("unlock_scene")]
            public string UnlockScene;

            [JsonProperty("unlock_clue")]
            public int UnlockClue;

            [JsonProperty("custom_image")]
            public string CustomAttachmentImage = string.Empty;
        }
    }
}
