/*
 * Opens the shop at a random item from the active season's collection, or the plain shop when the
 * collection yields no item. With no active season it does nothing.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
  public class ShowMeSeasonalShopCommand : ICommand
  {
    [Inject] public SeasonalStateService SeasonalStateService { private get; set; }
    [Inject] public InjectionService InjectionService { private get; set; }

    private readonly RectTransform rectTransform;

    public ShowMeSeasonalShopCommand(RectTransform rectTransform)
    {
      this.rectTransform = rectTransform;
    }

    public void Execute()
    {
      var activeSeasonStateOptionalResult = SeasonalStateService.CurrentSeason;
      if (!activeSeasonStateOptionalResult.HasValue)
      {
        return;
      }
      
      var activeSeasonState = SeasonalStateService.CurrentSeason.Value;
      // A null result here selects the parameterless OpenShopCommand below.
      var randomSeasonalItem = activeSeasonState.Config.CollectionItems.RandomOrDefault();

      if (randomSeasonalItem != null)
      {
        InjectionService.Inject<OpenShopCommand>(new OpenShopCommand(rectTransform, randomSeasonalItem.IsoItemId)).Execute();
      }
      else
      {
         InjectionService.Inject<OpenShopCommand>(new OpenShopCommand()).Execute();
      }
    }
  }
}
