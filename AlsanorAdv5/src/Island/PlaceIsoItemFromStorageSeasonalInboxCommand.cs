/*
 * Places an iso item from the seasonal inbox bucket and starts its upgrade right away. The item is
 * flagged as coming from the storage inbox before the save. Inside the save callback the base
 * placement runs first, then the seasonal expected currency is updated for the item's id, then a
 * StartUpgradeIsoItemCommand executes. The shop button is refreshed after Save is called.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class PlaceIsoItemFromStorageSeasonalInboxCommand : PlaceIsoItemFromStorageCommand, ICommand
    {
        public PlaceIsoItemFromStorageSeasonalInboxCommand(IsoItemState isoItem) :
            base(isoItem)
        {
            selectedBucket = Alsanor.Adv5.Services.StorageStateService.BucketType.InboxSeasonal;
        }

        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        public override void Execute()
        {
            isoItem.IsFromStorageInbox = true;
            GameStateService.Save(
                () =>
                {
                    base.Execute();
                    SeasonalStateService.TryUpdateExpectedCurrency(isoItem.Id);
                    InjectionService.Inject( 
                        new StartUpgradeIsoItemCommand(isoItem)
                    ).Execute();
                }
            );
            IslandUIController.RefreshButton<ShopButtonViewController>();
        }

        protected override void HighlightHud()
        {
        }
    }
}
