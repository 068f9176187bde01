/*
 * Drives the cafe button on the island: it keeps the button's badge in step with the bar's drink
 * state and opens the cafe popup on click. Updates come from a once-per-second schedule and from a
 * drink-received callback on BarStateService. Both start in Init, resume when PopupLoader reports
 * a null top entry, and stop when it reports any other entry. Clicking switches the HUD to the
 * cafe group, hides the island and loads the cafe screen, and closing the cafe reverses those two
 * steps.
 */
using System;
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using NotificationButtonView = Alsanor.Adv5.IslandUI.NotificationIslandButtonView;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class CafeButtonViewController : NotificationButtonViewController, IPopupStackListener
    {
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public HudController HudController { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        
        private Future<bool> openPopupFuture;
        /// <summary>
        /// Handle for the per-second refresh; disposing it stops the scheduler from calling
        /// UpdateNotifications.
        /// </summary>
        private IDisposable scheduledNotificationsAction;

        public override void Init(NotificationButtonView view)
        {
            // Outside the CI environment the button object is switched off and nothing is
            // registered, scheduled or subscribed.
            if (AppEnvironment.GetCurrent() != AppEnvironment.CI)
            {
                view.gameObject.SetActive(false);
                return;
            }
            
            base.Init(view);
            // Registering makes PopupLoader report stack changes to OnStackChanged.
            PopupLoader.RegisterStackListener(this);
            ScheduleNotificationsUpdate();
            SetDrinkAddedCallback();
        }

        /// <summary>
        /// A null top entry type refreshes at once, restarts the schedule and re-adds the drink
        /// callback; any other type stops both, so the badge stays unchanged while that entry is on
        /// top.
        /// </summary>
        public void OnStackChanged(Type topEntryType)
        {
            if (topEntryType == null)
            {
                ScheduleNotificationsUpdate();
                SetDrinkAddedCallback();
            }
            else
            {
                scheduledNotificationsAction.SafeDispose();
                BarStateService.UnsetDrinkReceivedCallback(OnDrinkAdded);
            }
        }

        /// <summary>
        /// The callback and schedule are released before the base cleanup, so neither can call into
        /// this controller after it is disposed.
        /// </summary>
        public override void Dispose()
        {
            BarStateService.UnsetDrinkReceivedCallback(OnDrinkAdded);
            DisposeScheduledActions();
            base.Dispose();
        }

        protected override void OnButtonClicked()
        {
            HudController.Display(HudGroupType.Cafe);
            // Hides the island before the cafe loads; OnCloseAction makes it visible again.
            InjectionService.Inject(new SetIslandVisibleCommand(false, true)).Execute();
            PopupLoader.Load<CafeRoot, CafeController>(true, controller =>
            {
                // Runs once the cafe controller exists: the blurred backdrop image is switched
                // off, then the cafe opens on its Bar screen with OnCloseAction as the close hook.
                // The load is started with StartAndCatch and is not awaited here.
                BlurController.SceneRoot.BluredImage.gameObject.SetActive(false);
                return controller.Init(CafeScreenType.Bar, OnCloseAction);
            }).StartAndCatch();
        }

        private void SetDrinkAddedCallback()
        {
            BarStateService.SetReceivedDrinkCallback(OnDrinkAdded);
        }

        private void OnDrinkAdded(DrinkState drinkState)
        {
            UpdateNotifications();
        }

        private void OnCloseAction()
        {
            HudController.Display(HudGroupType.Island);
            InjectionService
                .Inject(new SetIslandVisibleCommand(true))
                .Execute();
        }

        /// <summary>
        /// Picks one badge state in priority order. If drinks can be sent, the plain notification
        /// wins. Otherwise a count above zero is shown, e.g. 3 drinks gives Display(3), and a count
        /// of zero hides the badge.
        /// </summary>
        private void UpdateNotifications()
        {
            if (BarStateService.CanSendDrinks())
            {
                bos.DisplayNotification();
            }
            else
            {
                var drinks = BarStateService.GetDrinksCount();
                if(drinks > 0)
                {
                    bos.Display(drinks);
                }
                else
                {
                    bos.Hide();
                }
            }
        }

        /// <summary>
        /// Updates once right away so the badge is correct before the first tick, then repeats
        /// every second, keyed by the runtime type name.
        /// </summary>
        private void ScheduleNotificationsUpdate()
        {
            UpdateNotifications();
            scheduledNotificationsAction = Scheduler.ScheduleSecond(GetType().ToString(), UpdateNotifications);
        }

        private void DisposeScheduledActions()
        {
            scheduledNotificationsAction.SafeDispose();
        }
    }
}
