/*
 * Drives a shop button whose badge shows the number of unlocked items plus seasonal inbox entries,
 * and opens the shop on click.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class ShopButtonViewController : NotificationButtonViewController
    {
        #region Inject

        [Inject]
        public CacheStateService UserStateCacheService { private get; set; }

        [Inject] 
        public StorageStateService StorageStateService { private get; set; }

        #endregion

        #region ViewController lifecycle

        //INIT
        public override void Init(NotificationButtonView view)
        {
            base.Init(view);
            // Refresh runs after the base setup, so the badge has a count as soon as the button is
            // initialised.
            Refresh();
        }

        #endregion

        public void Refresh()
        {
            // For example, 3 unlocked items and 2 seasonal inbox entries give 5.
            var numberOfCards = UserStateCacheService.GetUnlockedIsoItemsCount() +
                                StorageStateService.GetBucketAmount(StorageStateService.BucketType.InboxSeasonal);

            notificationBadgeController.Display(numberOfCards, true);
        }

        protected override void OnButtonClicked()
        {
            InjectionService.Inject(new OpenShopCommand()).Execute();
        }
    }
}
