/*
 * Seasonal HUD button controller that tints its progress image with the current season's color at
 * registration and tweens the image's fill toward collected over needed currency.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using DG.Tweening;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
  public class SeasonalButtonV2ViewController : SeasonalButtonViewController
  {
    private SeasonalButtonV2View view;

    public override void OnRegistered(ResourceHudView hudView, HudGroupType groupType)
    {
      this.view = hudView as SeasonalButtonV2View;
      
      view.SeasonProgress.color = SeasonalStateService.CurrentSeason.Value.Config.ProgressColorAsHex.ToColor();
      
      base.OnRegistered(hudView, groupType);
    }

    protected override void UpdateProgressView(SeasonalState seasonalState)
    {
      // Example: 30 collected of 120 needed fills to 0.25 over half a second. The float cast keeps
      // this from becoming integer division to 0.
      var progress = (float) seasonalState.CollectedCurrency / seasonalState.Config.CurrencyNeeded;

      view.SeasonProgress.DOFillAmount(progress, 0.5f);
    }
  }
}
