/*
 * Shows a one-time tutorial on the starbox popup: it spotlights the mastery box, then its open
 * button, and then opens the box from code. Execute is fire-and-forget. It builds a coroutine
 * chain and hands it to StartAndCatch instead of returning it. The chain first loads the spotlight
 * and speech bubble scenes, whose controllers later steps read from fields. It then blocks touch,
 * and unblocks it only in the final step. Before the box opens, the mastery counter and the seen
 * flag are saved.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// Holds one string constant used by tutorial code.
    /// </summary>
    public class StarboxTutorialConstants
    {
        public const string SeasonalSetTutorialId = "tutorial";
    }

    public class StartStarboxTutorialCommand : ICommand
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public StarboxPopupController StarboxPopupController { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }
        [Inject]
        public StarBoxStateService StarBoxStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }
        [Inject]
        public StarBoxConfigService StarBoxConfigService { private get; set; }

        private SpotlightController spotlightController;
        private SpeechBubbleController speechBubbleController;

        /// <summary>
        /// The bubble sits 150 units above the open button. The two sizes are the spotlight sizes
        /// for the mastery box and for the open button.
        /// </summary>
        private static readonly Vector3 OpenButtonOffset = new Vector3(0f, 150f, 0f);
        private static readonly Vector2 MasteryBoxSpotlightSize = new Vector2(1200f,1200f);
        private static readonly Vector2 OpenButtonSpotlightSize = new Vector2(600f,400f);

        public void Execute()
        {
            LoadDependencies()
                .ContinueWith(() => InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    Vector2 pos = spotlightController.WorldToSpotlightPos(StarboxPopupController.SceneRoot.MasteryBoxButton.transform.position, StarboxPopupController.SceneRoot.Canvas.worldCamera);
                    // The first target uses ShowAsync; the second target reuses the visible
                    // spotlight through Move.
                    return spotlightController.ShowAsync(pos, MasteryBoxSpotlightSize, false, false);
                })
                .ContinueWith(() =>
                {
                    // The first bubble is placed at Vector3.zero rather than anchored to a button.
                    // The popup's tutorial listeners are added right after it appears.
                    speechBubbleController.FadeIn("popup.starbox.tutorial_season.step1", Vector3.zero, SpeechBubbleArrowPosition.TopRight);

                   StarboxPopupController.AddListenersForTutorial();
                })
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand()).Execute())
                .ContinueWith(() =>
                {
                    Vector2 pos = spotlightController.WorldToSpotlightPos(StarboxPopupController.SceneRoot.OpenMasteryboxButton.transform.position, StarboxPopupController.SceneRoot.Canvas.worldCamera);

                    return spotlightController.Move(pos, OpenButtonSpotlightSize);
                })
                .ContinueWith(() =>
                {
                    // Converts the button's world position into the bubble canvas's world space
                    // using the popup camera, then adds the offset.
                    Vector3 bubblePos = speechBubbleController.SceneRoot.Canvas.WorldToCanvasWorldSpace(StarboxPopupController.SceneRoot.OpenMasteryboxButton.transform.position, StarboxPopupController.SceneRoot.Canvas.worldCamera) + OpenButtonOffset;
                    speechBubbleController.FadeIn("popup.starbox.tutorial_season.step2", bubblePos, SpeechBubbleArrowPosition.BottomRight);
                    SpriteEffectFactory.AddButtonHighlight(StarboxPopupController.SceneRoot.MasteryBoxButtonHighlight.gameObject);
                })
                .ContinueWith(() => InjectionService.Inject<AwaitTouchCommand>(new AwaitTouchCommand(StarboxPopupController.SceneRoot.OpenMasteryboxButton)).Execute())
                .ContinueWith(() =>
                {
                    speechBubbleController.FadeOut();
                    spotlightController.Hide(false);
                    SpriteEffectFactory.RemoveButtonHighlight(StarboxPopupController.SceneRoot.MasteryBoxButtonHighlight.gameObject);

                    // The counter and seen flag are saved before OnBoxOpen opens the mastery box
                    // with the "tutorial" source.
                    SetMasteryCounter();

                    StarboxPopupController.OnBoxOpen(BoxType.MasteryBox, "tutorial");
                    InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute();
                })
                .StartAndCatch();
        }

        private IEnumerator LoadDependencies()
        {
            return SceneLoader.Load<SpotlightController>(typeof(SpotlightRoot), LoadSceneMode.Additive, true)
                .ContinueWith(ctr => spotlightController = ctr)
                .ContinueWith(() => SceneLoader.Load<SpeechBubbleController>(typeof(SpeechBubbleRoot), LoadSceneMode.Additive, false))
                .ContinueWith(ctrl => speechBubbleController = ctrl);
		}

        /// <summary>
        /// Sets the mastery counter to the config's DropIsoItemThreshold and marks the starbox
        /// tutorial as seen, both inside the callback handed to Save.
        /// </summary>
        private void SetMasteryCounter()
        {
            GameStateService.Save(() =>
            {
                StarBoxStateService.SetMasteryCounter(StarBoxConfigService.DropIsoItemThreshold);
                TutorialStateService.SetHasSeenStarboxTutorial();
            });

        }
    }
}
