/*
 * Stores an iso item from the island and animates it flying into storage. The world position of
 * the item's sprite is read first, because StoreIsoItemCommand removes the item's view controller.
 * Storage is then opened, the item stored, and the fly-in started from the saved position.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StoreAndAnimateIsoItemCommand : ICommand
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public StorageController StorageController { private get; set; }

        [Inject]
        public IsoItemViewControllerService IsoItemViewControllerService { private get; set; }

        readonly IsoItemState isoItem;

        public StoreAndAnimateIsoItemCommand(IsoItemState isoItem)
        {
            this.isoItem = isoItem;
        }

        public void Execute()
        {
            var startPosition = IsoItemViewControllerService.GetViewController(isoItem).View.Item.transform.position;
           
            InjectionService.Inject(new OpenStorageCommand("iso_menu")).Execute().StartAndCatch();
            InjectionService.Inject(new StoreIsoItemCommand(isoItem, "tap")).Execute();
            StorageController.ShowFlyInAnimation(isoItem,startPosition);
        }
    }
}
