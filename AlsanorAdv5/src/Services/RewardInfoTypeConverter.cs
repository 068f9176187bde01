/*
 * Reads a StarBoxItemInfoType from a JSON scalar. It tries fixed lowercase aliases, then the raw
 * text, then the title-cased text, and finally falls back to Energy.
 */
using System;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public class RewardInfoTypeConverter : EnumConverter<StarBoxItemInfoType>
  {
    #region Public Methods

    public override object ReadJson
      (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      string inputString = reader.Value.ToString();

      // The aliases are matched case-sensitively, so "Rare" skips this switch and is left to the
      // parse attempts.
      switch (inputString)
      {
        case "common":
          return StarBoxItemInfoType.CommonMaterial;
        case "uncommon":
          return StarBoxItemInfoType.UncommonMaterial;
        case "rare":
          return StarBoxItemInfoType.RareMaterial;
        case "charactercard":
          return StarBoxItemInfoType.CharacterCard;
      }

      if (inputString.TryParse(out StarBoxItemInfoType type))
      {
        return type;
      }

      // Text that matches no member in either form yields Energy.
      return inputString.ToTitleCase().TryParse(out StarBoxItemInfoType localeType)
          ? localeType
          : StarBoxItemInfoType.Energy;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
    }

    #endregion
  }
}
