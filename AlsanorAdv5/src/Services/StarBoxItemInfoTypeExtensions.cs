/*
 * Classifies starbox info types and builds their localisation keys. Only the three material types
 * count as materials.
 */
namespace Alsanor.Adv5.Services
{
  public static class StarBoxItemInfoTypeExtensions
  {
    public static bool IsMaterial(this StarBoxItemInfoType item) => item == StarBoxItemInfoType.CommonMaterial ||
                                                                    item == StarBoxItemInfoType.UncommonMaterial ||
                                                                    item == StarBoxItemInfoType.RareMaterial;

    public static string ToLocaKey(this StarBoxItemInfoType item)
    {
      string suffix;

      switch (item)
      {
        // These suffixes equal the lowercase aliases that RewardInfoTypeConverter reads for the
        // same types.
        case StarBoxItemInfoType.CommonMaterial:
          suffix = "common";
          break;
        case StarBoxItemInfoType.RareMaterial:
          suffix = "rare";
          break;
        case StarBoxItemInfoType.UncommonMaterial:
          suffix = "uncommon";
          break;
        default:
          // Other types use the lowercase member name: CharacterCard gives
          // "popup.starbox.info.charactercard", while RareMaterial above gives
          // "popup.starbox.info.rare".
          suffix = item.ToString().ToLower();
          break;
      }

      return $"popup.starbox.info.{suffix}";
    }
  }
}
