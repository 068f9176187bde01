/*
 * Shows a reward box popup as a coroutine that finishes only after the player claims the reward.
 * Show creates a new claim waiter, sets the button label, shows the image for the box type and
 * plays its sound. It then runs Display, adds the listeners, and waits until OnCloseAction
 * completes the waiter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.HiddenObject {
    public class RewardBoxPopupController : PopupSceneController<RewardBoxPopupController, RewardBoxPopupRoot> {
        WaitForCompletion waitForClaim;

        public IEnumerator Show(RectTransform origin, bool isMasteryBox) {

            // A new waiter on each Show, so each showing starts uncompleted.
            waitForClaim = new WaitForCompletion();

            InitButton();
            InitImage(isMasteryBox);
            AudioId uiSoundId = isMasteryBox ? AudioId.SFX_MasteryReward_Popup : AudioId.SFX_StarboxReward_Popup;
            AudioService.PlaySFX(uiSoundId);
            return Alsanor.Coroutines.Coroutines
                .ContinueWith(Display(origin), () => {
                    // Listeners are added only after Display finishes, so the claim button cannot
                    // act while the popup is still opening.
                    AddListeners();
                })
                .ContinueWith(() => {
                    return waitForClaim.Await();
                });
        }

        void InitButton() {
            SceneRoot.ButtonText.text = LocalisationService.GetText("popup.highscore.claim_button");
        }

        protected override void AddListeners() {
            SceneRoot.ClaimButton.onClick.AddListener(OnCloseAction);
            base.AddListeners();
        }

        void InitImage(bool isMasteryBox) {
            SceneRoot.MasteryboxImage.gameObject.SetActive(isMasteryBox);
            SceneRoot.StarboxImage.gameObject.SetActive(!isMasteryBox);
        }

        protected override void OnCloseAction() {
            waitForClaim.Complete();
            Hide();
        }
    }
}
