/*
 * Drives the cafe popup, whose four sub-screens are switched by tabs. Init stores the starting tab
 * and close callback and points the canvases at cameras. It then chains base initialization, the
 * fade-in display and camera assignment for the active sub-screen. Choosing a tab slides the
 * current sub-screen out and the new one in, in a direction taken from the enum order. Closing or
 * hiding runs Cleanup, which invokes the close callback, deactivates the active sub-screen and
 * disposes every mapped sub-scene controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe 
{
    public class CafeController : PopupSceneController<CafeController, CafeRoot>
    {
        private Action closeAction;
        private TabsController<CafeScreenType> tabsController;
        private CafeScreenType currentCafeScreen;
        /// <summary>
        /// ActiveSubController indexes this map by currentCafeScreen, so every CafeScreenType that
        /// can become current needs an entry here, or the lookup throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CafeScreenType, Type> TypeControllerMapping = new Dictionary<CafeScreenType, Type>
        {
            {CafeScreenType.Log, typeof(ActivityLogController)}, 
            {CafeScreenType.Bar, typeof (BarController)},
            {CafeScreenType.Events, typeof (EventsController)},
            {CafeScreenType.League, typeof (LeaguesController)}
        };
        
        /// <summary>
        /// This is resolved on every access rather than cached, so it follows currentCafeScreen as
        /// soon as that field changes.
        /// </summary>
        private ICafeSubScene ActiveSubController => SceneLoader.GetLoadedController(TypeControllerMapping[currentCafeScreen]) as ICafeSubScene;

        public IEnumerator Init(CafeScreenType initialTab, Action closeAction)
        {
            this.closeAction = closeAction;
            currentCafeScreen = initialTab;
            SceneRoot.MainMenuCanvas.worldCamera = SceneRoot.UICameraService.UICamera;
            // The main menu canvas is placed 45 sorting steps above the popup canvas so that it
            // draws on top of it.
            SceneRoot.MainMenuCanvas.sortingOrder = SceneRoot.Canvas.sortingOrder + 45;
            
            AssignCameras(SceneRoot.CafeCamera, LayerConstants.Cafe);
            // Display runs only after base initialization completes, and sub-screen cameras are
            // set only after Display has started the active sub-screen.
            return Init().ContinueWith(Display).ContinueWith(AssignCamerasToSubScenes);
        }

        /// <summary>
        /// The tabs must exist before AddListeners runs, because AddListeners hands SwitchScreen to
        /// tabsController.
        /// </summary>
        public override IEnumerator ChildrenInitialized()
        {
            InitTabs();
            AddListeners();
            return base.ChildrenInitialized();
        }

        private void InitTabs()
        {
            tabsController =
                InjectionService.Inject<TabsController<CafeScreenType>>(new TabsController<CafeScreenType>());
            tabsController.Init(SceneRoot.TabHighlight, SceneRoot.TabAnimationData);
            tabsController.AddTab(SceneRoot.ActivityLogTab, CafeScreenType.Log);
            tabsController.AddTab(SceneRoot.BarTab, CafeScreenType.Bar);
            tabsController.AddTab(SceneRoot.EventsTab, CafeScreenType.Events);
            tabsController.AddTab(SceneRoot.LeaguesTab, CafeScreenType.League);
            // Selects the starting tab from currentCafeScreen, which Init sets before children
            // initialize.
            tabsController.SetCategoryImmediate(currentCafeScreen);
        }

        private void SwitchScreen(CafeScreenType cafeScreen)
        {
            HandleSubScreenSelection(cafeScreen);
        }
        
        private void AssignCameras(Camera camera, LayerConstants layer)
        {
            SceneRoot.transform.SetLayer(layer.ToInt());
            var canvases = SceneRoot.GetComponentsInChildren<Canvas>();
            foreach (var item in canvases)
            {
                item.worldCamera = camera;
            }
        }
        
        private void AssignCamerasToSubScenes()
        {
            ActiveSubController.AssignCamera(SceneRoot.CafeCamera);
        }

        private IEnumerator Display()
        {
            SceneRoot.gameObject.SetActive(true);
            AudioService.PlaySFX(AudioId.iso_ui_popup_open);
            
            return Coroutines.Coroutines.ContinueWith(
                Coroutines.Coroutines.Yield(AwaitConstants.WaitForEndOfFrame)
                    .ContinueWith(() =>
                        SceneRoot.RootCanvasGroup.DOFade(1, FadeInAnimationDuration)),
                () => ActiveSubController.Display());
        }
        
        
        protected override void AddListeners()
        {
            tabsController.SetSelectCategoryAction(SwitchScreen);
            // The cheat button is shown and wired only when running in the Unity editor.
            SceneRoot.CheatButton.gameObject.SetActive(Application.isEditor);
            if (Application.isEditor)
            {
                SceneRoot.CheatButton.onClick.AddListener(Cheat);
            }
            AddListeners(new[] {SceneRoot.CloseButton});
        }

        private void Cheat()
        {
            InjectionService.Inject<AddHeartForLastDrinkCommand>(new AddHeartForLastDrinkCommand()).Execute();
        }

        public void FadeMainMenu(bool value)
        {
            SceneRoot.MainMenuCanvas.GetComponent<CanvasGroup>().DOFade(value.ToFloat01(), 0.1f);
        }

        public void ShowCloseButton(bool value)
        {
            SceneRoot.CloseButton.gameObject.SetActive(value);
        }

        /// <summary>
        /// Direction is 1 when the chosen tab's enum value is greater than the current one, and -1
        /// otherwise. For example, moving from value 1 to value 3 gives 1, so the old screen slides
        /// to x = -Screen.width and the new one enters from x = Screen.width. currentCafeScreen
        /// must change between the two calls, because ActiveSubController resolves from it.
        /// </summary>
        private void HandleSubScreenSelection(CafeScreenType type)
        {
            var typeAsInt = (int)type;
            var currentScreenAsInt = (int)currentCafeScreen;
            var direction = typeAsInt > currentScreenAsInt ? 1 : -1;
            ActiveSubController.TransitionOut(direction);
            currentCafeScreen = type;
            ActiveSubController.TransitionIn(direction);
            ActiveSubController.AssignCamera(SceneRoot.CafeCamera);
        }

        private void MoveBackground(int index)
        {
            var width = SceneRoot.BackgroundPanel.sizeDelta.x - Screen.width;
            width /= SceneRoot.BackgroundPanel.parent.localScale.x;
            
            width = (width * 1 / (TypeControllerMapping.Count-1)) * index * -1;
            
            SceneRoot.BackgroundPanel.DOAnchorPosX(width, CafeConstants.CafeBackgroundTransitionTime);
        }

        protected override void OnCloseAction()
        {
            Cleanup();
            Hide();
        }

        /// <summary>
        /// The close callback fires before the sub-screens are torn down. Disposal covers all four
        /// mapped controllers, not only the active one.
        /// </summary>
        private void Cleanup()
        {
            closeAction.SafeInvoke();
            
            ActiveSubController.Deactivate();
            
            foreach (var keyValuePair in TypeControllerMapping)
            {
                var instance = SceneLoader.GetLoadedController(keyValuePair.Value) as ICafeSubScene;
                instance.SafeDispose();
            }
        }

        /// <summary>
        /// Hiding through this path runs the same Cleanup as the close button does, then defers to
        /// the base hide.
        /// </summary>
        public IEnumerator HideAndAwait()
        {
            Cleanup();
            return base.HideAndAwait();
        }
    }
}
