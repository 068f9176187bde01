/*
 * Rewards an amount of one currency type, with the type and amount passed to Init explicitly. The
 * generic icon comes from a fixed sprite name per type. GetPileSprite first asks
 * IconLookupConfigService for an amount-specific icon and falls back to the generic one. Claim
 * converts the reward into a CostConfig and adds it to the player's currency; for compasses it
 * also advances the compass-earning challenge.
 */
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using System.Collections.Generic;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
  public class CurrencyRewardController : RewardController {

    [Inject] public CurrencyStateService CurrencyStateService { private get; set; }
    [Inject] public ChallengesStateService ChallengesStateService { private get; set; }
    [Inject] public IconLookupConfigService IconLookupConfigService { private get; set; }

    public CurrencyType Type { get; private set; }

    public void Init(RewardConfig config, string id, CurrencyType type, int amount)
    {
      Type = type;
      Init(config, id, amount);
    }

    public override IEnumerator<Sprite> GetGenericSprite(DownloadMonitor monitor = null)
    {
      return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite(GetSpriteName()));
    }

    public override IEnumerator<Sprite> GetPileSprite(DownloadMonitor monitor = null)
    {
      // The lookup key is the lower-cased type name plus Amount, so different amounts of one
      // currency can show different pile icons.
      OptionalResult<string> spriteName = IconLookupConfigService.IconId(Type.ToString().ToLower(), Amount);

      if (spriteName.HasValue)
      {
        Sprite sprite = SpriteLibraryService.GetSprite(spriteName.Value);

        if (sprite != null)
          return Coroutines.Coroutines.Yield(sprite);
      }

      // Reached when the lookup has no icon for this amount, or when the named sprite is not in
      // the library.
      return GetGenericSprite(monitor);
    }

    public override string GetTitleText()
    {
      return LocalisationService.GetCurrencyName(Type);
    }

    public override string GetSubtitleText()
    {
      return Amount.ToString();
    }

    public override void Claim()
    {
      if (Type == CurrencyType.Compasses)
        ChallengesStateService.ProgressTask(ChallengeTaskType.EarnCompasses, Amount);
      CurrencyStateService.AddCurrency(ToCostConfig());
    }

      private string GetSpriteName()
      {
          switch (Type)
          {
              case CurrencyType.Coins:
                  return "ic_coin";
              case CurrencyType.Diamonds:
                  return "ic_diamond";
              case CurrencyType.Compasses:
                  return "ic_compass";
              default:
                  // Types without their own case get ic_ followed by the type's AsString form.
                  return "ic_"+Type.AsString();
          }
      }      

      private CostConfig ToCostConfig() {
      return new CostConfig() { CurrencyType = Type, Amount = Amount };
    }
  }
}
