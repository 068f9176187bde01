using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services
{
    public class SceneDifficultyConfig
    {
        [JsonProperty("stars")]
        public int Stars;

        [JsonProperty("difficulty")]
        public DifficultyConfig Difficulty;

        [JsonConverter(typeof(SceneDifficultyConfigConverter))]
        public class DifficultyConfig
        {
            public Dictionary<int, int> ItemAmountAtDifficulty = new Dictionary<int, int>();
        }
    }

    public class SceneDifficultyConfigConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(List<SceneDifficultyConfig.DifficultyConfig>);
        }

        public override object ReadJson(JsonReader reader,
                                         Type objectType,
                                         object existingValue,
                                         JsonSerializer serializer)
        {
            var config = new SceneDifficultyConfig.DifficultyConfig();
            var obj = JObject.Load(reader);
            var values = obj.PropertyValues();
            foreach (var item in values)
            {
                var key = int.Parse(item.Path);
                var value = item.Value<int>();
                config.ItemAmountAtDifficulty.Add(key, value);
            }
            return config;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }
    }
}
