/*
 * Star boost variant of the scene browser boost button. It reads unlock state, booster amount,
 * running state, finish time and duration from StarBoostStateService. It shows the amount on a
 * notification badge and opens the star boost popup when the feature is activated. A true result
 * from the popup fires FeatureActivatedAction and refreshes the button; false changes nothing.
 */
using System;
using System.Collections;
using Features.SceneBrowser;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.SceneBrowser
{
    public class StarBoostButtonController : SceneBrowserBoostButtonController
    {
        private readonly NotificationBadgeViewController NotificationBadgeController;

        /// <summary>
        /// The view must be a StarBoostButtonView, because the badge is read through that cast and
        /// the cast gives null for any other view.
        /// </summary>
        public StarBoostButtonController(SceneBrowserBoostButtonView view) : base(view)
        {
            NotificationBadgeController = new NotificationBadgeViewController();
            NotificationBadgeController.Init(StarBoostButtonView.NotificationBadgeView);
        }

        [Inject]
        public StarBoostStateService StarBoostStateService { private get; set; }
        
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        private StarBoostButtonView StarBoostButtonView => view as StarBoostButtonView;

        public override void Init()
        {
            // Preloads the popup only when there is at least one booster.
            if (StarBoostStateService.Amount > 0)
            {
                PopupLoader.PreloadPopup<StarBoostPopupRoot, StarBoostPopupController>();
            }
            
            base.Init();
        }

        public override bool FeatureIsActive()
        {
            return StarBoostStateService.IsUnlocked();
        }

        protected override void ActivateFeature()
        {
            CoroutinesExtension.StartAndCatch(
                PopupLoader.Load<StarBoostPopupRoot, StarBoostPopupController>(false, InitPopupAndAwait));
        }

        private IEnumerator InitPopupAndAwait(StarBoostPopupController controller)
        {
            // Passes the button's own transform as the popup's opening origin.
            return controller.InitAndAwait(view.transform as RectTransform)
                .ContinueWith((confirmed) =>
                {
                    if (confirmed)
                    {
                        FeatureActivatedAction.SafeInvoke();
                        RefreshState();
                    }
                });
        }
        
        protected override void RefreshButtonState()
        {
            // A running boost keeps the base look regardless of the amount.
            if (IsRunning())
            {
                base.RefreshButtonState();
                return;
            }
            
            // With no boosters the button stays tappable, but its icon is desaturated to 0.9 and
            // its effect is stopped. The popup then offers the box store path.
            if (StarBoostStateService.Amount <= 0)
            {
                view.Button.interactable = true;
                view.Icon.desaturation = 0.9f;
                view.ActiveButtonEffect.Stop();
                return;
            }
            
            base.RefreshButtonState();
        }

        protected override void OnRefreshState()
        {
            UpdateAmount();
        }

        protected override DateTime FinishedAt()
        {
            return StarBoostStateService.FinishAt();
        }

        public override bool IsRunning()
        {
            return StarBoostStateService.IsRunning();
        }

        public override void SkipFeatureForDebug()
        {
            // Debug path that ends the boost through Skip inside a save.
            GameStateService.Save(() => { StarBoostStateService.Skip(); });
        }

        protected override float Duration()
        {
            return StarBoostStateService.DurationInSeconds();
        }

        protected override bool ButtonActiveConditions()
        {
            // Active only while at least one booster is left: for example, an amount of 1 is
            // active and 0 is not.
            return StarBoostStateService.Amount > 0;
        }
        
        private void UpdateAmount()
        {
            NotificationBadgeController.Display(StarBoostStateService.Amount, true);
        }
    }
}
