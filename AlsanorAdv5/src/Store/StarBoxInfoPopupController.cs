/*
 * Runs the star box info popup. It builds a BoxInfoController from the star box reward items,
 * shows the popup while fading a description label in, and then waits until the popup is closed.
 * Init chains base init, display, listener setup and a wait on waitForCompletion into one
 * coroutine. Closing completes that wait, fades the label out, hides the popup and disposes it.
 * The display and hide tweens both drive the same label's alpha.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Store
{
    public class StarBoxInfoPopupController : PopupSceneController<StarBoxInfoPopupController, StarBoxInfoPopupRoot>
    {
        [Inject]
        public StarBoxConfigService StarBoxConfigService { private get; set; }

        private BoxInfoController starBoxInfoController;

        private Sequence hideSequence;
        private Sequence displaySequence;

        private WaitForCompletion waitForCompletion;

        private TextMeshProUGUI descriptionLabel;

        /// <summary>
        /// The label must be assigned before InitStarboxInfo writes its text and Display fades it
        /// in. The returned coroutine ends only after Close completes waitForCompletion.
        /// </summary>
        public IEnumerator Init(RectTransform origin, TextMeshProUGUI label)
        {
            descriptionLabel = label;

            waitForCompletion = new WaitForCompletion();

            InitStarboxInfo();

            return base.Init()
                .ContinueWith(() => Display(origin))
                .ContinueWith(AddListeners)
                .ContinueWith(waitForCompletion.Await)
                .StartAndCatch();
        }

        protected override IEnumerator Display(RectTransform origin)
        {
            starBoxInfoController.Display();

            DisplaySequence().StartAndCatch();

            return base.Display(origin);
        }

        private IEnumerator DisplaySequence()
        {
            // Stops any running hide fade, so the two tweens never drive the label's alpha at the
            // same time.
            hideSequence.SafeKill(false);
            
            // A non-null sequence is still running, so repeated calls await it instead of stacking
            // fades. OnComplete clears the field so that the next call builds a new sequence.
            if (displaySequence == null)
            {
                displaySequence = DOTween.Sequence();

                // The fade waits 0.5 s and then takes 0.35 s, so the label is fully visible about
                // 0.85 s after Display.
                displaySequence
                    .Join(descriptionLabel.DOFade(1, .35f))
                    .SetDelay(.5f);

                displaySequence.OnComplete(() =>
                {
                    displaySequence = null;
                });
            }

            return displaySequence.Await();
        }

        private IEnumerator HideSequence()
        {
            displaySequence.SafeKill(false);
            
            if (hideSequence == null)
            {
                hideSequence = DOTween.Sequence();

                hideSequence
                    .Join(descriptionLabel.DOFade(0, .35f));

                hideSequence.OnComplete(() =>
                {
                    hideSequence = null;
                });
            }

            return hideSequence.Await();
        }

        public void Close()
        {
            // Completing first lets the coroutine returned by Init finish before the fade out,
            // hide and dispose run.
            waitForCompletion.Complete();

            HideSequence()
                .ContinueWith(() => Hide())
                .ContinueWith(Dispose)
                .StartAndCatch();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        protected override void AddListeners()
        {
            SceneRoot.StarBoxInfoView.CloseButton.onClick.AddListener(OnCloseAction);
            
            base.AddListeners();
        }

        private void InitStarboxInfo()
        {
            starBoxInfoController = InjectionService
                .Inject(new BoxInfoController(BoxType.StarBox, SceneRoot.StarBoxInfoView, SceneRoot.OddsColor));
            
            starBoxInfoController.Init(StarBoxConfigService.GetStarBoxRewardItems());

            descriptionLabel.text = LocalisationService.GetText("popup.starbox.info.star");
        }

        public override void Dispose()
        {
            starBoxInfoController.SafeDispose();
            
            base.Dispose();

            hideSequence.SafeKill(true);
            hideSequence = null;

            displaySequence.SafeKill(true);
            displaySequence = null;
        }
    }
}
