/*
 * Presents a drink as a reward, using the config's drink id for both the sprite and the name. The
 * sprite is read at once from the drink library on BarController's SceneRoot and wrapped in a
 * single-value coroutine.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Core
{
  public class DrinkRewardController : RewardController
  {
    [Inject] public BarController BarController { private get; set; }

    public void Init(RewardConfig config)
    {
      Init(config, config.Id, config.Amount);
    }

    public override IEnumerator<UnityEngine.Sprite> GetGenericSprite(DownloadMonitor monitor = null)
    {
      return Coroutines.Coroutines.Yield(BarController.SceneRoot.DrinkLibrary.GetDrinkSprite(Config.Id));
    }

    public override string GetTitleText()
    {
      return LocalisationService.GetDrinkName(Config.Id);
    }

    public override string GetSubtitleText()
    {
      return LocalisationService.GetText("tip_shop.drink.subtitle");
    }

    public override void Claim()
    {

    }

    public override Dictionary<string, object> DefaultTrackingParameters()
    {
      return new Dictionary<string, object>(){
        { "currency", Config.Type.ToString().ToLower() },
        { "stype2", Config.Id.ToLower() },
        { "qty", Config.Amount }
      };
    }
  }
}
