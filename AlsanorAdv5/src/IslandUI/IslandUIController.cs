/*
 * Builds the island screen's button controllers from the views held by the scene root and keeps
 * them in a table keyed by type, so other code can show, hide, enable and refresh one button or
 * all of them. Init creates each controller through the injection service, binds it to its view
 * and registers it, then returns the base Init. ShowUi checks a block list that BlockByType and
 * UnblockByType maintain, while HideUi and the canvas methods ignore that list. Dispose releases
 * every registered controller and the separate hold indicator, then empties the table.
 */
using System;
using Alsanor.Adv5.Core;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Island;
using System.Collections.Generic;
using Alsanor.Adv5.Cafe;

namespace Alsanor.Adv5.IslandUI
{
    /// <summary>
    /// Owns every island button controller, keyed by its concrete type; the generic accessors throw
    /// KeyNotFoundException for a type never registered in Init.
    /// </summary>
    public class IslandUIController : SceneController<IslandUIController, IslandUIRoot>, IIslandUIController
    {
        /// <summary>
        /// Keys are the exact concrete types passed to Add, and the generic methods look up
        /// typeof(T), so T must be that same class; an interface or base type it implements will
        /// not match.
        /// </summary>
        private readonly Dictionary<Type, IIslandButtonController> islandButtonControllers = new Dictionary<Type, IIslandButtonController>();
        /// <summary>
        /// Holds the types that currently block ShowUi; each type is stored at most once.
        /// </summary>
        private readonly List<Type> blockedByTypes = new List<Type>();

        [Inject]
        public FloatingTextController FloatingTextController
        {
            private get;
            set;
        }

        /// <summary>
        /// Like FloatingTextController, this is read only in SetupFloatingText, so it must be set
        /// before that method is called.
        /// </summary>
        [Inject]
        public FloatingFriendController FloatingFriendController
        {
            private get;
            set;
        }

        /// <summary>
        /// Stays null until Init runs InitStorageHoldIndicatorController; the public getter lets
        /// other code reach the indicator directly.
        /// </summary>
        public StorageHoldIndicatorViewController StorageHoldIndicatorViewController
        {
            get;
            private set;
        }

        /// <summary>
        /// Each button is registered under its controller type; adding the same type twice would
        /// throw in Dictionary.Add.
        /// </summary>
        public override IEnumerator Init()
        {
            // Each helper adds one key, so calling Init a second time on the same instance throws
            // at the first duplicate Add.
            InitShopButtonViewController();
            InitStarBoxViewController();
            InitSeasonalButtonViewController();
            InitPlayButtonViewController();
            InitSettingsButtonViewController();
            InitHolidaySaleButtonViewController();
            InitLifeCycleSaleButtonController();
            InitPhotoBookButtonViewController();
            InitChallengesButtonViewController();
            InitFullscreenButtonViewController();
            // Not added to islandButtonControllers, so ShowUi and HideUi never touch the hold
            // indicator.
            InitStorageHoldIndicatorController();
            InitSocialButtonViewController();
            InitTimeLimitedEventsButtonViewController();
            InitIslandMapButtonViewController();

            // Init contains no yield, so every button is created and registered as soon as Init is
            // called, before the returned base enumerator is ever stepped.
            return base.Init();
        }

        /// <summary>
        /// Canvas visibility is separate from per-button Show/Hide and from blocking.
        /// </summary>
        public void ShowCanvas()
        {
            // Only alpha and interactable are changed; the group's other settings keep whatever
            // values the scene gave them.
            SceneRoot.CanvasGroup.alpha = 1;
            SceneRoot.CanvasGroup.interactable = true;
        }

        public void HideCanvas()
        {
            SceneRoot.CanvasGroup.alpha = 0;
            SceneRoot.CanvasGroup.interactable = false;
        }

        /// <summary>
        /// Shows nothing while any blocker is registered, and only re-shows buttons that are
        /// enabled, so a disabled button stays hidden.
        /// </summary>
        public void ShowUi()
        {
            // Example: if types A and B are blocked and A is then unblocked, the count is still 1
            // and ShowUi keeps returning early until B is also unblocked.
            if(blockedByTypes.Count > 0)
            {
                return;
            }

            foreach(KeyValuePair<Type, IIslandButtonController> keyValuePair in islandButtonControllers)
            {
                if(keyValuePair.Value.IsEnabled)
                {
                    keyValuePair.Value.Show();
                }
            }
        }

        /// <summary>
        /// Hides every button whatever its enabled state or block list; hiding is never blocked.
        /// </summary>
        public void HideUi()
        {
            foreach(KeyValuePair<Type, IIslandButtonController> keyValuePair in islandButtonControllers)
            {
                keyValuePair.Value.Hide();
            }
        }

        public bool IsButtonEnabled<T>() where T : IIslandButtonController
        {
            // IsEnabled is the same flag ShowUi checks, so after SetButtonEnabled<T>(false) that
            // button is skipped by later ShowUi calls.
            return islandButtonControllers[typeof(T)].IsEnabled;
        }

        public void SetButtonEnabled<T>(bool value) where T : IIslandButtonController
        {
            islandButtonControllers[typeof(T)].SetEnabled(value);
        }

        public void ShowButton<T>() where T : IIslandButtonController
        {
            // Unlike ShowUi, this shows the button even while a blocker is registered or the
            // button is disabled.
            islandButtonControllers[typeof(T)].Show();
        }

        public void HideButton<T>() where T : IIslandButtonController
        {
            islandButtonControllers[typeof(T)].Hide();
        }

        public void RefreshButton<T>() where T : IIslandButtonController
        {
            islandButtonControllers[typeof(T)].Refresh();
        }

        public void UpdateStarboxNotifications()
        {
            // The lookup key is StarBoxButtonViewController, the type InitStarBoxViewController
            // registers.
            RefreshButton<StarBoxButtonViewController>();
        }

        public void SetupFloatingText(Camera isoCamera)
        {
            // The isometric camera comes from the caller and the UI camera from the canvas, so
            // both floating controllers can map between world positions and the canvas. Nothing
            // here depends on Init having run.
            FloatingTextController.Init(SceneRoot.FloatingTextView, isoCamera, SceneRoot.Canvas.worldCamera);
            FloatingFriendController.Init(SceneRoot.FloatingAvatarView, SceneRoot.FloatingAvatarContainer, isoCamera, SceneRoot.Canvas.worldCamera);
        }

        /// <summary>
        /// A null type is ignored, so calling without an argument neither blocks nor unblocks.
        /// </summary>
        public void BlockByType(Type controllerType = null)
        {
            if (controllerType != null)
            {
                // Because a type is added only when absent, the RemoveAll in UnblockByType removes
                // at most one entry.
                if (!blockedByTypes.Contains(controllerType))
                {
                    blockedByTypes.Add(controllerType);
                }
            }
        }

        /// <summary>
        /// One unblock removes the type however many callers blocked with it; there is no reference
        /// count.
        /// </summary>
        public void UnblockByType(Type controllerType = null)
        {
            if (controllerType != null)
            {
                // Types are compared with ==, so only the exact type that was blocked is removed;
                // a derived or base type leaves the entry in place.
                blockedByTypes.RemoveAll(t => t == controllerType);
            }
        }

        /// <summary>
        /// The hold indicator is disposed on its own because it is not in the button dictionary.
        /// </summary>
        public override void Dispose()
        {
            foreach (KeyValuePair<Type, IIslandButtonController> islandButtonController in islandButtonControllers)
            {
                // Every registered button is released before the table is cleared, so no
                // controller in it is skipped.
                islandButtonController.Value.SafeDispose();
            }

            // After this, the generic accessors throw KeyNotFoundException, and ShowUi and HideUi
            // iterate over nothing.
            islandButtonControllers.Clear();
            StorageHoldIndicatorViewController.SafeDispose();

            // The base class is disposed last, once this class's own controllers have been
            // released.
            base.Dispose();
        }

        private void InitStorageHoldIndicatorController()
        {
            // The hold indicator is built the same way as the buttons, but its Init also takes the
            // canvas's worldCamera and its result is stored in the property instead of the table.
            StorageHoldIndicatorViewController = InjectionService.Inject(new StorageHoldIndicatorViewController());
            StorageHoldIndicatorViewController.Init(SceneRoot.StorageHoldIndicatorView, SceneRoot.Canvas.worldCamera);
        }

        private void InitShopButtonViewController()
        {
            // Inject runs before Init because buttons built on NotificationIslandButtonController
            // read their injected InjectionService inside Init, when they create their badge.
            var shopButtonViewController = InjectionService.Inject(new ShopButtonViewController());
            shopButtonViewController.Init(SceneRoot.ShopButton);
            // The key is the same class that was constructed, so lookups go through
            // ShowButton<ShopButtonViewController>() and the other generic methods.
            islandButtonControllers.Add(typeof(ShopButtonViewController), shopButtonViewController);
        }

        private void InitStarBoxViewController()
        {
            var starBoxButtonViewController = InjectionService.Inject(new StarBoxButtonViewController());
            starBoxButtonViewController.Init(SceneRoot.StarBoxButton);
            islandButtonControllers.Add(typeof(StarBoxButtonViewController), starBoxButtonViewController);
        }

        private void InitSeasonalButtonViewController()
        {
            var seasonalButtonViewController = InjectionService.Inject(new SeasonalButtonViewController());
            seasonalButtonViewController.Init(SceneRoot.SeasonalButton);
            islandButtonControllers.Add(typeof(SeasonalButtonViewController), seasonalButtonViewController);
        }

        private void InitPlayButtonViewController()
        {
            var playButtonViewController = InjectionService.Inject(new PlayButtonViewController());
            playButtonViewController.Init(SceneRoot.PlayButton);
            islandButtonControllers.Add(typeof(PlayButtonViewController), playButtonViewController);
        }

        private void InitSettingsButtonViewController()
        {
            var settingsButtonViewController = InjectionService.Inject(new SettingsButtonViewController());
            settingsButtonViewController.Init(SceneRoot.SettingsButton);
            islandButtonControllers.Add(typeof(SettingsButtonViewController), settingsButtonViewController);
        }

        private void InitHolidaySaleButtonViewController()
        {
            var holidaySaleButtonViewController = InjectionService.Inject(new HolidaySaleButtonViewController());
            holidaySaleButtonViewController.Init(SceneRoot.HolidaySaleButton);
            islandButtonControllers.Add(typeof(HolidaySaleButtonViewController), holidaySaleButtonViewController);
        }

        private void InitLifeCycleSaleButtonController()
        {
            var lifeCycleSaleButtonController = InjectionService.Inject(new LifeCycleSaleButtonViewController());
            lifeCycleSaleButtonController.Init(SceneRoot.LifeCycleSaleButton);
            islandButtonControllers.Add(typeof(LifeCycleSaleButtonViewController), lifeCycleSaleButtonController);
        }

        private void InitPhotoBookButtonViewController()
        {
            var journalButtonViewController = InjectionService.Inject(new PhotoBookButtonViewController());
            journalButtonViewController.Init(SceneRoot.JournalButton);
            // The PhotoBook controller is bound to the root's JournalButton view and registered
            // under PhotoBookButtonViewController.
            islandButtonControllers.Add(typeof(PhotoBookButtonViewController), journalButtonViewController);
        }

        private void InitChallengesButtonViewController()
        {
            var challengesButtonViewController = InjectionService.Inject(new ChallengesButtonViewController());
            challengesButtonViewController.Init(SceneRoot.ChallengesButton);
            islandButtonControllers.Add(typeof(ChallengesButtonViewController), challengesButtonViewController);
        }

        private void InitFullscreenButtonViewController()
        {
            var fullscreenButtonViewController = InjectionService.Inject(new FullscreenButtonViewController());
            fullscreenButtonViewController.Init(SceneRoot.FullscreenButton);
            islandButtonControllers.Add(typeof(FullscreenButtonViewController), fullscreenButtonViewController);
        }

        /// <summary>
        /// The social button is registered under CafeButtonViewController, so generic lookups must
        /// use that type.
        /// </summary>
        private void InitSocialButtonViewController()
        {
            var cafeButtonViewController = InjectionService.Inject(new CafeButtonViewController());
            cafeButtonViewController.Init(SceneRoot.SocialButton);
            // Whatever depends on the social button has to name CafeButtonViewController in
            // IsButtonEnabled, SetButtonEnabled, ShowButton, HideButton and RefreshButton.
            islandButtonControllers.Add(typeof(CafeButtonViewController), cafeButtonViewController);
        }

        private void InitTimeLimitedEventsButtonViewController()
        {
            var timeLimitedEventButtonViewController = InjectionService.Inject(new TimeLimitedEventButtonViewController());
            timeLimitedEventButtonViewController.Init(SceneRoot.TimeLimitedEventButtonView);
            // Unlike most of the other buttons, this one is bound to a view that has its own type,
            // TimeLimitedEventButtonView.
            islandButtonControllers.Add(typeof(TimeLimitedEventButtonViewController), timeLimitedEventButtonViewController);
        }

        private void InitIslandMapButtonViewController()
        {
            var islandMapButtonController = InjectionService.Inject(new IslandMapButtonViewController());
            islandMapButtonController.Init(SceneRoot.IslandMapButton);
            // The map button is registered last, so it is the final entry added before base.Init
            // is returned.
            islandButtonControllers.Add(typeof(IslandMapButtonViewController), islandMapButtonController);
        }
    }
}
