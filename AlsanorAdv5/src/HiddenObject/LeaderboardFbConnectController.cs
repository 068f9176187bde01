/*
 * Shows a Facebook connect prompt on the leaderboard when the player is not connected and the
 * tutorial is past its start step. Init hides the panel and sets its localised texts. TryDisplay
 * plays the show animation, reports each frame until the animator reaches idle, and then wires the
 * button. Pressing the button hides the HUD, blurs the screen and runs the Facebook login,
 * restoring both if the login fails. Dispose hides the panel and drops the listener.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using AnimatorExtensions = Alsanor.Adv5.Core.AnimatorExtensions;
using CoroutinesExtension = Alsanor.Adv5.Core.CoroutinesExtension;

namespace Alsanor.Adv5.HiddenObject
{
    public class LeaderboardFbConnectController : IDisposable
    {
        private static readonly int ShowDividerParamater = Animator.StringToHash("divider");
        private static readonly int ShowTrigger = Animator.StringToHash("show");

        private static readonly string IdleState = "idle";

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }
                
        private LeaderboardFbConnectView view;

        public void Init(LeaderboardFbConnectView view)
        {
            this.view = view;
            view.gameObject.SetActive(false);
            InitTexts();
        }
        
        /// <summary>
        /// Removing all listeners keeps a later TryDisplay from adding a second OnConnect to the
        /// button.
        /// </summary>
        public void Dispose()
        {
            view.gameObject.SetActive(false);
            view.ConnectButton.onClick.RemoveAllListeners();
        }
        
        public IEnumerator TryDisplay(Action onViewportChanged, bool showDivider)
        {
            if (ShouldShowFacebookConnectButton())
            {
                view.gameObject.SetActive(true);
                view.Divider.SetActive(showDivider);
                view.Animator.SetBool(ShowDividerParamater, showDivider);
                // Triggers left set by an earlier show are cleared, so only this show trigger
                // fires.
                view.Animator.ResetAllTriggers();
                view.Animator.SetTrigger(ShowTrigger);

                // The listener is attached after the animation wait rather than before it.
                return Coroutines.Coroutines.ContinueWith(
                    AwaitAnimationAndUpdate(onViewportChanged),
                    AddListener
                );
            }

            // When the prompt is not shown, an empty coroutine lets callers yield on the result in
            // the same way.
            return Coroutines.Coroutines.Empty();
        }

        private void AddListener()
        {
            view.ConnectButton.onClick.AddListener(OnConnect);
        }

        private void InitTexts()
        {
            view.Description.text = LocalisationService.GetText("popup.highscore.connectinfo");
            view.ButtonText.text = LocalisationService.GetText("popup.highscore.connectbutton");
        }

        private void OnConnect()
        {
            HudController.Hide(false);

            BlurController.BlurAndAwait(BlurCamera.All)
                .ContinueWith(() => InjectionService.Inject(new LoginWithFacebookCommand("leaderboard")).Execute())
                .ContinueWith(result =>
                {
                    // Only a failed login restores the HUD and the blur. On success they stay as
                    // they are.
                    if (!result)
                    {
                        RestoreUi();
                    }
                })
                .StartAndCatch();
        }

        private bool ShouldShowFacebookConnectButton()
        {
            return !SocialFriendsService.IsFacebookConnected()
                   && TutorialStateService.GetCurrentStep() != FunnelConstants.StartStep;
        }

        private void RestoreUi()
        {
            HudController.Display();
            BlurController.Unblur();
        }

        private IEnumerator AwaitAnimationAndUpdate(Action onUpdate)
        {
            // The null check ends the loop if the animator is destroyed. onUpdate runs once per
            // frame, so the caller can react to the viewport changing while the panel animates.
            while (view.Animator != null && !view.Animator.IsStateActive(IdleState))
            {
                onUpdate.SafeInvoke();
                yield return null;
            }
        }
    }
}
