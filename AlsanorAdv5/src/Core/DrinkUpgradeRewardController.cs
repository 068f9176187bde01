/*
 * Rewards an increase to the energy each drink gives; Claim passes config.Amount to the tip shop
 * state service. The icon switches to a max-upgrade variant when IsMaxUpgrade is set, which Init
 * leaves untouched.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
  public class DrinkUpgradeRewardController : RewardController
  {
    [Inject] public TipShopStateService TipShopStateService { private get; set; }

    public bool IsMaxUpgrade { get; set; }
    
    public void Init(RewardConfig config)
    {
      Init(config, config.Id, config.Amount);
    }

    public override IEnumerator<UnityEngine.Sprite> GetGenericSprite(DownloadMonitor monitor = null)
    {
      var iconName = IsMaxUpgrade ? "ic_tipshop_upgrade_max" : "ic_tipshop_upgrade";
      return Coroutines.Coroutines.Yield(SpriteLibraryService.GetSprite(iconName));
    }

    public override string GetTitleText()
    {
      return LocalisationService.GetRewardName(Config.Type);
    }

    public override string GetSubtitleText()
    {
      return string.Empty;
    }

    public override void Claim()
    {
      TipShopStateService.UpgradeEnergyPerDrink(Config.Amount);
    }

    public override Dictionary<string, object> DefaultTrackingParameters()
    {
      return new Dictionary<string, object>(){
        {"currency", Config.Type.ToString().ToLower()},
        {"qty", Config.Amount},
        { "stype3", TipShopStateService.State.EnergyPerDrink }
      };
    }
  }
}
