/*
 * Runs the cafe drinks tutorial as one chained coroutine. Touch and the back button are locked
 * first, then the spotlight and speech bubble scenes are loaded additively. Saved tutorial flags
 * decide whether the receive-drink part, the gift-drink part or nothing runs. Each step places the
 * spotlight and bubble from world positions plus offset constants and waits on AwaitTouchCommand.
 * The spotlight, bubble and tutorial drink controllers are stored in fields by earlier steps and
 * read by later ones, so the steps depend on this call order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    public class StartCafeDrinksTutorialCommand : ICommandAsync
    {
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;
        private ReceivedDrinkViewController tutorialDrinkController;

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public BarController BarController { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }
        [Inject]
        public DrinkSelectorController DrinkSelectorController { private get; set; }
        [Inject]
        public HudController HudController { private get; set; }
        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public IEnumerator Execute()
        {
            DisableBackButton();

            // Chained steps: block touch, load the overlay scenes, then run the tutorial branch.
            // The handler passed to StartAndCatch unblocks touch and re-enables the back button.
            return InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute().ContinueWith(() =>
            {
                return LoadDependencies();
            }).ContinueWith(() =>
            {
                // If both flags are set, an empty coroutine runs. If only the received-drinks flag
                // is set, only the gift tutorial runs. If neither is set, the receive tutorial
                // runs, and it chains into the gift tutorial itself.
                return TutorialStateService.HasSeenCafeReceivedDrinksTutorial() ? 
                    TutorialStateService.HasSeenCafeGiftDrinksTutorial() ? Coroutines.Coroutines.Empty() : StartGiftDrinkTutorial() 
                    : StartReceiveDrinkTutorial();
            }).StartAndCatch(() =>
            {
                InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
                EnableBackButton();
            });
        }

        private IEnumerator LoadDependencies()
        {
            // Each loaded controller is stored in its field before the next load starts, and every
            // later step uses these fields.
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true).ContinueWith(
                controller => spotlightController = controller).ContinueWith(() =>
                SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false)).
                ContinueWith(controller => speechBubbleController = controller);
        }

        /// <summary>
        /// The steps run in order: show the drink, wait for a tap on it, consume it, pause 1.5
        /// seconds, then continue into the gift tutorial.
        /// </summary>
        private IEnumerator StartReceiveDrinkTutorial()
        {
            return TapToContinue().ContinueWith(() =>
            {
                return TapOnDrink();
            }).ContinueWith(() =>
            {
                return ConsumeDrink();
            }).ContinueWith(() =>
            {
                return AwaitConstants.WaitOneAndHalfSecond;
            }).ContinueWith(() =>
            {
                return StartGiftDrinkTutorial();
            });
        }

        private IEnumerator TapToContinue()
        {
            // The drink is stored in a field because TapOnDrink and ConsumeDrink both read it
            // later, so this step must run before them.
            tutorialDrinkController = CreateTutorialDrink() as ReceivedDrinkViewController;

            return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond).ContinueWith(() =>
            {
                Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(tutorialDrinkController.RectTransform.position +
                    CafeDrinksTutorialConstants.DrinkSpotlightOffset, BarController.SceneRoot.Canvas.worldCamera);
                // The spotlight covers twice the drink's rect. A 100x80 drink gives a 200x160
                // spotlight.
                Vector2 spotlightSize = tutorialDrinkController.RectTransform.rect.size * 2;
                return spotlightController.ShowAsync(spotlightPos, spotlightSize, true, false);
            }).ContinueWith(() =>
            {
                Vector3 speechBubblePos = tutorialDrinkController.RectTransform.position + CafeDrinksTutorialConstants.SpeechBubbleDrinkOffset;
                speechBubbleController.FadeIn("tutorial.cafe.drinking1", speechBubblePos, SpeechBubbleArrowPosition.BottomRight);
                return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute();
            });
        }

        private DrinkViewController CreateTutorialDrink()
        {
            DrinkState tutorialDrinkState = null;
            // The tutorial drink state is captured from inside the Save callback into the local
            // variable, then passed to BarController to create the received drink view.
            GameStateService.Save(() =>
            {
                tutorialDrinkState = CafeConfigService.GetTutorialDrinkState(Scheduler);
            });
            DrinkViewController drinkViewController = BarController.CreateReceivedDrink(tutorialDrinkState);
            return drinkViewController;
        }

        private IEnumerator TapOnDrink()
        {
            speechBubbleController.FadeIn("tutorial.cafe.drinking2");
            // This waits for a touch, passing the drink's RectTransform as the target.
            return InjectionService.Inject<AwaitTouchCommand>(
                new AwaitTouchCommand(tutorialDrinkController.RectTransform)).Execute();
        }

        private IEnumerator ConsumeDrink()
        {
            // The received-drinks flag is saved before the drink is consumed. Because of this, a
            // later run takes the gift-only branch in Execute.
            GameStateService.Save(() =>
            {
                TutorialStateService.SetHasSeenCafeReceivedDrinksTutorial();
            });
            tutorialDrinkController.ConsumeDrink();
            speechBubbleController.FadeOut();
            return spotlightController.HideAsync(true);
        }

        private IEnumerator StartGiftDrinkTutorial()
        {
            return OpenDrinkSelector().ContinueWith(() =>
            {
               return TapDrink();
            }).ContinueWith(() =>
            {
                return FocusTipsInHud();
            });
        }

        private IEnumerator OpenDrinkSelector()
        {
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(
                BarController.SceneRoot.DrinkSelectorButton.transform.position, 
                BarController.SceneRoot.Canvas.worldCamera);
            // The spotlight covers four times the selector button's rect.
            Vector2 spotlightSize = BarController.SceneRoot.DrinkSelectorButton.GetComponent<RectTransform>().rect.size * 4;

            return spotlightController.ShowAsync(spotlightPos, spotlightSize, true, false).ContinueWith(() =>
            {
                Vector3 speechBubblePos = BarController.SceneRoot.DrinkSelectorButton.transform.position + 
                    CafeDrinksTutorialConstants.SpeechBubbleSidebarButtonOffset;
                speechBubbleController.FadeIn("tutorial.cafe.gifting1", speechBubblePos, 
                    SpeechBubbleArrowPosition.BottomRight);
            }).ContinueWith(() =>
            {
                return InjectionService.Inject<AwaitTouchCommand>(
                    new AwaitTouchCommand(BarController.SceneRoot.DrinkSelectorButton)).Execute();
            }).ContinueWith(() =>
            {
                spotlightController.Hide(false);
                BarController.FocusOnDrinkTray();
                DrinkSelectorController.Display();
                // The selector's close button is hidden while the tutorial drives the selector.
                // TapDrink shows it again after the gift is made.
                DrinkSelectorController.SceneRoot.CloseButton.gameObject.SetActive(false);
            });
        }

        private IEnumerator TapDrink()
        {
            Vector3 speechBubblePos = DrinkSelectorController.SceneRoot.MainPanel.transform.position + 
                CafeDrinksTutorialConstants.SpeechBubbleSidebarPanelOffset;
            speechBubbleController.FadeIn("tutorial.cafe.gifting2", speechBubblePos, SpeechBubbleArrowPosition.BottomRight);

            return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute().ContinueWith(() =>
            {
                speechBubbleController.FadeOut();
                // Touch is unblocked so the player can pick and gift a drink in the selector. It
                // is blocked again once WaitForDrinkGifted ends, because later steps still expect
                // blocked touch until Execute's handler runs.
                InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
                return WaitForDrinkGifted();
            }).ContinueWith(() =>
            {
                // The gift flag is saved only after the selector has closed, so a run that stops
                // earlier still leaves the gift tutorial unseen.
                GameStateService.Save(() =>
                {
                    TutorialStateService.SetHasSeenCafeGiftDrinksTutorial();
                });
                InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute();
                DrinkSelectorController.SceneRoot.CloseButton.gameObject.SetActive(true);
            });
        }

        private IEnumerator WaitForDrinkGifted()
        {
            // This polls once per frame and finishes on the first frame the drink selector no
            // longer has an active scene root.
            while (DrinkSelectorController.HasActiveSceneRoot())
            {
                yield return null;
            }
        }

        private IEnumerator FocusTipsInHud()
        {
            // Picks the HUD group whose Type matches the current HUD type. Its RectTransform sets
            // both the spotlight position and the spotlight size.
            HudGroup hudGroup = System.Array.Find(HudController.SceneRoot.Groups, group => { return group.Type == HudController.CurrentHudType(); });
            RectTransform hudTransform = hudGroup.GetComponent<RectTransform>();
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(CafeDrinksTutorialConstants.GetOptimisedHudPos(hudTransform), HudController.SceneRoot.Canvas.worldCamera);
            // The spotlight covers 1.25 times the HUD group's rect. A 400x100 group gives a
            // 500x125 spotlight.
            Vector2 spotlightSize = hudTransform.rect.size * 1.25f;

            // The spotlight and bubble appear only after a two-second delay. The step ends when
            // the spotlight has finished hiding.
            return Coroutines.Coroutines.Yield(AwaitConstants.WaitTwoSeconds).ContinueWith(() =>
            {
                return spotlightController.ShowAsync(spotlightPos, spotlightSize, false, false);
            }).ContinueWith(() =>
            {
                Vector3 speechBubblePos = hudGroup.HeartsHud.transform.position + CafeDrinksTutorialConstants.SpeechBubbleHeartsHudOffset;
                speechBubbleController.FadeIn("tutorial.cafe.gifting3", speechBubblePos, SpeechBubbleArrowPosition.TopRight);
            }).ContinueWith(() =>
            {
                return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute();
            }).ContinueWith(() =>
            {
                speechBubbleController.FadeOut();
                return spotlightController.HideAsync(true);
            });
        }

        /// <summary>
        /// Disables the back button and locks it. EnableBackButton undoes the same two steps in
        /// reverse order.
        /// </summary>
        private void DisableBackButton()
        {
            BackButtonService.Disable();
            BackButtonService.IsLocked = true;
        }

        private void EnableBackButton()
        {
            BackButtonService.IsLocked = false;
            BackButtonService.Enable();
        }
    }
}
