/*
 * A chapter and its release time, read as Unix time. A missing release stays DateTime.MaxValue,
 * which is later than any real date.
 */
using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
  public class ChapterConfig {
    [JsonProperty("id")]
    public int ChapterNumber;

    [JsonProperty("release")]
    [JsonConverter(typeof(UnixDateTimeConverter))]
    public DateTime ReleaseDate = DateTime.MaxValue;
  }
}
