/*
 * Defines the base activity log entry (type and displayed date), a season-complete entry and a
 * read-only converter. When JSON is read as a LogEntry, the converter picks the subclass from the
 * "type" field, creates it and fills it from the same JSON. Writing is turned off, so Json.NET's
 * default serialisation writes the fields.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    [JsonConverter(typeof(LogEntryConverter))]
    public class LogEntry
    {
        [JsonProperty("type")]
        [DefaultValue(ActivityType.None)]
        public ActivityType ActivityType;

        /// <summary>
        /// Stored as Unix seconds. ActivityLogService sorts entries by this date.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("ddate")]
        public DateTime DisplayedDate;
    }

    public class SeasonCompleteLogEntry : LogEntry
    {
        [DefaultValue("")]
        [JsonProperty("id")]
        public string SeasonId = string.Empty;

        public SeasonCompleteLogEntry()
        {
            ActivityType = ActivityType.SeasonComplete;
        }
    }

    public class LogEntryConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobject = JToken.Load(reader);
            // A missing "type" property yields null here, and the call then throws.
            var type = jobject["type"].ToObject<ActivityType>();

            switch (type)
            {
                case ActivityType.DrinkFinished:
                    return CreateObject<DrinkFinishedLogEntry>(jobject, serializer);
                case ActivityType.SeasonComplete:
                    return CreateObject<SeasonCompleteLogEntry>(jobject, serializer);
            }

            // Any other type, including None, logs an error and yields null. ActivityLogService
            // then sorts that message by the message's own timestamp.
            Debug.LogErrorFormat("LogEntryConverter: No implementation for type '{0}'", type.ToString());
            return null;
        }

        private static T CreateObject<T>(JToken token, JsonSerializer serializer) where T : LogEntry, new()
        {
            var instance = new T();
            // Populate fills the new instance, so fields absent from the JSON keep their
            // initialisers and the ActivityType set in the constructor.
            serializer.Populate(token.CreateReader(), instance);

            return instance;
        }

        public override bool CanConvert(Type objectType)
        {
            // True for LogEntry itself and its base types. For example,
            // typeof(DrinkFinishedLogEntry).IsAssignableFrom(typeof(LogEntry)) is false.
            return objectType.IsAssignableFrom(typeof(LogEntry));
        }

        /// <summary>
        /// Because CanWrite is false, Json.NET falls back to its default writer, and the empty
        /// WriteJson is not called.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }
}
