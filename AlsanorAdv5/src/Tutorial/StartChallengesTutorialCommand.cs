/*
 * Runs the challenges tutorial on the island screen. It saves a tutorial challenge into state,
 * blocks touch and the back button, loads the spotlight and speech bubble scenes, preloads the
 * challenges popup, and hides the HUD. It then walks the player through the challenges button, the
 * chase prize, a free pip grant and the first task slot. Each step places the spotlight and bubble
 * from element positions plus offsets and waits on AwaitTouchCommand. The controllers stored in
 * fields by earlier steps are read by later ones, so the chain's order matters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// World-space offsets are added to element positions to place speech bubbles.
    /// TaskSpotlightSize is the fixed spotlight size used for the first task slot.
    /// </summary>
    public static class ChallengesTutorialConstants
    {
        public static readonly Vector3 ChallengeButtonSpeechBubbleOffset = new Vector3(0, 150, 0);
        public static readonly Vector3 ChasePrizeSpeechBubbleOffset = new Vector3(-50, -125, 0);
        public static readonly Vector3 ProgressBarSpeechBubbleOffset = new Vector3(0, -250, 0);
        public static readonly Vector3 TaskSpeechBubbleOffset = new Vector3(0, 250, 0);
        public static readonly Vector2 TaskSpotlightSize = new Vector2(600, 500);
    }

    public class StartChallengesTutorialCommand : ICommand
    {
        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;
        private ChallengesPopupController challengesPopupController;

        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public IBackButtonService BackButtonService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }
        [Inject]
        public ChallengesConfigService ChallengesConfigService { private get; set; }
        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }
        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        public void Execute()
        {
            DisableBackButton();
            // The tutorial challenge is added and saved right away, before touch is blocked or any
            // scene loads.
            GameStateService.Save(() => { ChallengesStateService.AddTutorialChallenge(); });
            // The handler passed to StartAndCatch saves the seen flag, enables the challenges
            // button, unblocks touch and re-enables the back button.
            InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute()
                .ContinueWith(() =>
                {
                    return LoadDependencies();
                }).ContinueWith(() =>
                {
                    return InjectionService.Inject<Hud.HideHudCommand>(new Hud.HideHudCommand()).Execute();
                }).ContinueWith(() =>
                {
                    return IntroduceChallengeButton();
                }).ContinueWith(() =>
                {
                    return ExplainChasePrize();
                }).ContinueWith(() =>
                {
                    return GetFreePips();
                }).ContinueWith(() =>
                {
                    return ExplainTasks();
                }).StartAndCatch(() =>
                {
                    GameStateService.Save(() => { TutorialStateService.SetHasSeenChallengesTutorial(); });
                    IslandUIController.SetButtonEnabled<ChallengesButtonViewController>(true);
                    InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
                    EnableBackButton();
                });
        }

        private IEnumerator LoadDependencies()
        {
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true).ContinueWith(
                controller => spotlightController = controller).ContinueWith(() =>
                SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false)).
                ContinueWith(controller => speechBubbleController = controller).ContinueWith(() =>
                {
                    // The challenges popup is preloaded here so ExplainChasePrize can force-load
                    // it later.
                    PopupLoader.PreloadPopup<ChallengesPopupRoot, ChallengesPopupController>();
                });
        }

        private IEnumerator IntroduceChallengeButton()
        {
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(IslandUIController.SceneRoot.ChallengesButton.ButtonTransform.position, 
                IslandUIController.SceneRoot.Canvas.worldCamera);
            Vector3 speechBubblePos = IslandUIController.SceneRoot.ChallengesButton.ButtonTransform.position + 
                ChallengesTutorialConstants.ChallengeButtonSpeechBubbleOffset;
            // The button's first child is treated as its icon and gets a highlight. The same
            // object is un-highlighted after the touch.
            GameObject buttonIcon = IslandUIController.SceneRoot.ChallengesButton.transform.GetChild(0).gameObject;
            SpriteEffectFactory.AddButtonHighlight(buttonIcon);

            // The spotlight covers twice the button's sizeDelta, and the button is shown once the
            // spotlight is up.
            return spotlightController.ShowAsync(spotlightPos, IslandUIController.SceneRoot.ChallengesButton.ButtonTransform.sizeDelta * 2, true, false).ContinueWith(() =>
            {
                IslandUIController.ShowButton<ChallengesButtonViewController>();
            }).ContinueWith(() =>
            {
                speechBubbleController.FadeIn("challenges.tutorial1", speechBubblePos, SpeechBubbleArrowPosition.BottomRight);
            }).ContinueWith(() =>
            {
                // This waits for a touch, passing the challenges button as the target.
                return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(IslandUIController.SceneRoot.ChallengesButton.Button)).Execute();
            }).ContinueWith(() =>
            {
                SpriteEffectFactory.RemoveButtonHighlight(buttonIcon);
                speechBubbleController.FadeOut();
                return spotlightController.HideAsync(false);
            });
        }

        private IEnumerator ExplainChasePrize()
        {
            // The popup controller is stored in a field because GetFreePips and ExplainTasks read
            // its scene root. Its InitForTutorial coroutine runs before the spotlight is placed.
            return PopupLoader.ForceLoad<ChallengesPopupRoot, ChallengesPopupController>(true).
                ContinueWith<ChallengesPopupController>(controller =>
                    {
                        challengesPopupController = controller;
                        return controller.InitForTutorial();
                    }).ContinueWith(() =>
                    {
                        Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(
                            challengesPopupController.SceneRoot.ChasePrizeView.PrizeTransform.position, 
                            challengesPopupController.SceneRoot.Canvas.worldCamera);
                        // Sorting orders are set relative to the popup so the spotlight sits above
                        // it and the bubble above both. A popup at order 10 puts the spotlight at
                        // 11 and the bubble at 12.
                        spotlightController.SceneRoot.Canvas.sortingOrder = challengesPopupController.SceneRoot.Canvas.sortingOrder + 1;
                        return spotlightController.ShowAsync(spotlightPos,
                            challengesPopupController.SceneRoot.ChasePrizeView.PrizeTransform.sizeDelta*2, true, false);
                    }).ContinueWith(() =>
                    {
                        Vector3 speechBubblePos = challengesPopupController.SceneRoot.ChasePrizeView.PrizeTransform.position +
                            ChallengesTutorialConstants.ChasePrizeSpeechBubbleOffset;
                        speechBubbleController.SceneRoot.Canvas.sortingOrder = 
                            challengesPopupController.SceneRoot.Canvas.sortingOrder + 2;
                        speechBubbleController.FadeIn("challenges.tutorial2", speechBubblePos, SpeechBubbleArrowPosition.TopRight);

                        return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute();
                    }).ContinueWith(() =>
                    {
                        speechBubbleController.FadeOut();
                        // The spotlight is shrunk to zero rather than hidden. GetFreePips hides it
                        // after the next touch.
                        return spotlightController.SetSizeAsync(Vector2.zero);
                    });
        }

        private IEnumerator GetFreePips()
        {
            Vector3 speechBubblePos = challengesPopupController.SceneRoot.ChasePrizeView.transform.position +
                ChallengesTutorialConstants.ProgressBarSpeechBubbleOffset;
            speechBubbleController.FadeIn("challenges.tutorial3", speechBubblePos, SpeechBubbleArrowPosition.None);

            return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute().ContinueWith(() =>
            {
                spotlightController.Hide(false);

                // The pip amount comes from the tutorial config's starting bonus. The fly-out
                // starts at the screen point of the speech bubble icon and uses the popup's
                // sorting order.
                int claimedGiftAmount = ChallengesConfigService.TutorialConfig().StartingBonus;
                Vector2 barPos = (Vector2) (speechBubbleController.SceneRoot.Canvas.worldCamera.WorldToScreenPoint(
                    speechBubbleController.SceneRoot.Icon.transform.position));
                DooberFlyConfig dooberConfig = DooberFlyConfigFactory.CreateChallengesTaskPipDooberConfig(claimedGiftAmount,
                    barPos, challengesPopupController.SceneRoot.Canvas.sortingOrder, false);
                return InjectionService.Inject<ResourceDooberFlyCommand>(
                    new ResourceDooberFlyCommand(dooberConfig)).Execute();
            }).ContinueWith(() =>
            {
                // A half-second pause follows the pip fly-out before the bubble fades out.
                return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond);
            }).ContinueWith(() =>
            {
                speechBubbleController.FadeOut();
            });
        }

        private IEnumerator ExplainTasks()
        {
            // Only the first task slot is explained. Its transform is cast to RectTransform for
            // the position math.
            RectTransform taskSlotTransform = (RectTransform)challengesPopupController.SceneRoot.TaskSlotViews[0].transform;
            Vector2 spotlightPos = spotlightController.WorldToSpotlightPos(taskSlotTransform.position,
                challengesPopupController.SceneRoot.Canvas.worldCamera);
            Vector3 speechBubblePos = taskSlotTransform.position +
                ChallengesTutorialConstants.TaskSpeechBubbleOffset;

            return spotlightController.ShowAsync(spotlightPos, ChallengesTutorialConstants.TaskSpotlightSize, true, false).ContinueWith(() =>
            {
                speechBubbleController.FadeIn("challenges.tutorial4", speechBubblePos, SpeechBubbleArrowPosition.BottomLeft);
                return InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute();
            }).ContinueWith(() =>
            {
                // The go button of the first slot's active task is highlighted before the
                // spotlight hides, so it stays marked after the tutorial ends.
                SimpleButton goButton = challengesPopupController.SceneRoot.TaskSlotViews[0].ActiveTaskView.StateActionButton.GetComponent<SimpleButton>();
                goButton.ShowHighlight();
                speechBubbleController.FadeOut();
                return spotlightController.HideAsync(true);
            });
        }

        /// <summary>
        /// Disables and locks the back button. EnableBackButton reverses these two steps in the
        /// opposite order.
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
