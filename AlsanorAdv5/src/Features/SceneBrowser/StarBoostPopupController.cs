/*
 * Runs the star boost popup opened from the scene browser and reports its outcome as a bool.
 * InitAndAwait blurs the scene, fills in the button and texts, shows the popup and then waits on
 * waitForCompletion. The wait ends with true after a booster was activated, and with false when
 * the player closes the popup or is sent to the box store. Booster availability is read from
 * StarBoostStateService.Amount each time it is needed. It picks the button sprite, the texts, the
 * tracking values and the call-to-action path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.SceneBrowser;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;
using Assert = UnityEngine.Assertions.Assert;
using ResourceType = Alsanor.Adv5.Core.ResourceType;

namespace Features.SceneBrowser
{
    public class StarBoostPopupController : PopupSceneController<StarBoostPopupController, StarBoostPopupRoot>
    {
        /// <summary>
        /// Holds the bool that ends the enumerator returned by InitAndAwait; it is reset at each
        /// opening.
        /// </summary>
        private readonly WaitForCompletion<bool> waitForCompletion = new WaitForCompletion<bool>();
        
        private UICharacterController uiCharacterController;
        /// <summary>
        /// Kept so that closing or disposing the popup can stop an activation that is still
        /// running.
        /// </summary>
        private Future boostActivitionFuture;
        
        [Inject]
        public StarBoostStateService StarBoostStateService { private get; set; }

        [Inject]
        public Alsanor.Adv5.Core.BlurController BlurController { private get; set; }
        
        [Inject]
        public HudController HudController { private get; set; }
        
        [Inject]
        public Alsanor.Adv5.SceneBrowser.SceneBrowserController SceneBrowserController { private get; set; }
        
        public IEnumerator<bool> InitAndAwait(RectTransform origin)
        {
            // The elements are switched off only around the Blur call, so they are absent while it
            // runs and restored right after.
            SceneBrowserController.ToggleElementsForBlur(false);
            BlurController.Blur(BlurCamera.UI, GetType());
            SceneBrowserController.ToggleElementsForBlur(true);
            
            // Cleared before setup so that a result from an earlier opening cannot end this wait.
            waitForCompletion.Reset();
            
            InitCallToActionButton();
            SetLocalisation();

            // The steps run in order: base Init, hiding the HUD, the opening display from origin,
            // and then the character, listeners and tracking. The listeners are attached only
            // after the popup is displayed, so the buttons wired here do nothing during the
            // opening.
            return Init().ContinueWith(() => HudController.Hide(false))
                .ContinueWith(() => Display(origin))
                .ContinueWith(() =>
                {
                    InitCharacter();
                    AddListeners();
                    TrackOpen();
                })
                .ContinueWith(() => waitForCompletion.Await());
        }

        protected override void AddListeners()
        {
            SceneRoot.CallToActionButton.onClick.AddListener(OnCallToAction);
            AddListeners(SceneRoot.CloseButton);
        }

        private void InitCallToActionButton()
        {
            // Zero boosters picks the no-boost sprite; any positive amount picks the boost sprite.
            SceneRoot.CallToActionButton.image.sprite = !StarBoostsAvailable()
                ? SceneRoot.ButtonSpriteNoBoost
                : SceneRoot.ButtonSpriteBoost;
        }
        
        private void SetLocalisation()
        {
            SceneRoot.HeaderText.text = LocalisationService.GetText("popup.scene_browser.starboost_popup_header");
            SceneRoot.DescriptionText.text = LocalisationService.GetText("popup.scene_browser.starboost_popup");
            SceneRoot.RewardStarboostText.text = LocalisationService.GetText("popup.scene_browser.starboost_popup_starboost_reward_title");
            SceneRoot.RewardEnergyBarText.text = LocalisationService.GetText("popup.scene_browser.starboost_popup_energyrefill_reward_title");
            SceneRoot.RewardEnergyDiscountText.text = LocalisationService.GetText("popup.scene_browser.starboost_popup_energydiscount_reward_title");
            SceneRoot.RewardStarboostMultiplierText.text = $"x{StarBoostStateService.BoostMultiplier}";
            
            var buttonTextId = "popup.scene_browser.starboost_popup_button_activate";
            var footerId = "popup.scene_browser.starboost_popup_footer_text";

            // With zero boosters, both the button and footer keys switch to their no-booster
            // variants.
            if (!StarBoostsAvailable())
            {
                buttonTextId = "popup.scene_browser.starboost_popup_button_noboosters";
                footerId = "popup.scene_browser.starboost_popup_footer_text_noboosters";
            }
            
            SceneRoot.CallToActionButtonText.text = LocalisationService.GetText(buttonTextId, "icon_masterybox", TextMeshProConstants.MasteryBox.ToFormattedString());
            SceneRoot.FooterText.text = LocalisationService.GetText(footerId, "icon_masterybox", TextMeshProConstants.MasteryBox.ToFormattedString());
        }

        private void OnCallToAction()
        {
            // Removed first so that a second tap cannot start activation twice.
            SceneRoot.CallToActionButton.onClick.RemoveAllListeners();
            // Tracked before anything changes, so qty is the amount before activation.
            TrackCallToAction();
            
            if (StarBoostsAvailable())
            {
                // Activation runs first. Then the HUD returns, the popup hides and a quarter
                // second passes, and only then does the wait finish with true.
                boostActivitionFuture = CoroutinesExtension
                    .StartAndCatch(
                        InjectionService.Inject(new ActivateStarBoostCommand()).Execute()
                            .ContinueWith(() => HudController.Display())
                            .ContinueWith(HideAndAwait)
                            .ContinueWith(() => AwaitConstants.WaitQuaterSecond)
                            .ContinueWith(() => waitForCompletion.Complete(true)));   
            }
            else
            {
                // Without boosters the popup hides first and then the box popup opens. The wait
                // finishes with false only after that command's Execute ends.
                CoroutinesExtension.StartAndCatch(HideAndAwait()
                    .ContinueWith(() =>
                        InjectionService.Inject(new OpenStarBoxPopupFromSceneBrowserCommand()).Execute())
                    .ContinueWith(() => waitForCompletion.Complete(false)));
            }
        }
        
        private void InitCharacter()
        {
            // One above the popup canvas's order, so the character sorts above the popup.
            var sortingOrder = SceneRoot.Canvas.sortingOrder + 1;
            
            uiCharacterController = InjectionService.Inject(new UICharacterController());
            uiCharacterController.Init(SceneRoot.CharacterContainer.transform, "june", "happy", 1, 80, LayerConstants.UI, sortingOrder);
            uiCharacterController.TransitionIn(100, FadeOutAnimationDuration);
        }
        
        private bool StarBoostsAvailable()
        {
            return StarBoostStateService.Amount > 0;
        }

        /// <summary>
        /// Stops a pending activation, finishes the wait with false, then hides without waiting.
        /// </summary>
        protected override void OnCloseAction()
        {
            boostActivitionFuture.SafeDispose();
            waitForCompletion.Complete(false);
            Hide();
        }
        
        /// <summary>
        /// The character, blur and HUD are restored before the base hide runs.
        /// uiCharacterController is set by InitCharacter, which runs in the same step just before
        /// the listeners that lead here are added.
        /// </summary>
        protected override IEnumerator HideAndAwait()
        {
            uiCharacterController.TransitionOut();
            BlurController.Unblur();
            HudController.Display();
            return base.HideAndAwait();
        }

        /// <summary>
        /// Same restore steps as HideAndAwait, for the immediate hide on close.
        /// </summary>
        protected override void Hide()
        {
            uiCharacterController.TransitionOut();
            HudController.Display();
            BlurController.Unblur();
            base.Hide();
        }

        public override void Dispose()
        {
            boostActivitionFuture.SafeDispose();
            base.Dispose();
        }

        private void TrackOpen()
        {
            // Both tracking methods send a "starboost" event with a user_action and the current
            // amount as qty.
            var userAction = StarBoostsAvailable() ? "activation_popup" : "out_of_popup";
            
            var props = new Dictionary<string, object>()
            {
                {"user_action", userAction},
                {"qty", StarBoostStateService.Amount}
            };

            TrackingService.Track("starboost", props);
        }
        
        private void TrackCallToAction()
        {
            // Matches the path that OnCallToAction is about to take.
            var action = StarBoostsAvailable() ? "activated" : "go_to_box_store";
            
            var props = new Dictionary<string, object>()
            {
                {"user_action", action},
                {"qty", StarBoostStateService.Amount}
            };

            TrackingService.Track("starboost", props);
        }
    }
}
