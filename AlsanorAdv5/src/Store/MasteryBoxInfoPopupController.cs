/*
 * Runs the mastery box info popup: it builds a BoxInfoController for the mastery box, opens the
 * popup, fades in a description label and then waits until the popup is closed. Close releases the
 * wait, fades the label out, hides the popup and disposes it, which also destroys the reward rows.
 * The two fade sequences are kept in fields, and each one kills the other, so closing during the
 * fade-in stops it.
 */
namespace Alsanor.Adv5.Store
{
    using System.Collections;
    using Core;
    using DG.Tweening;
    using Island;
    using Services;
    using TMPro;
    using UnityEngine;
    using Alsanor.Coroutines;

    public class MasteryBoxInfoPopupController : PopupSceneController<MasteryBoxInfoPopupController, MasteryBoxInfoPopupRoot>
    {
        [Inject] public StarBoxConfigService StarBoxConfigService { private get; set; }

        BoxInfoController starBoxInfoController;

        Sequence hideSequence;
        Sequence displaySequence;

        WaitForCompletion waitForCompletion;

        TextMeshProUGUI descriptionLabel;

        public IEnumerator Init(RectTransform origin, TextMeshProUGUI label)
        {
            // The label is stored first because InitStarboxInfo writes the localised description
            // into it.
            descriptionLabel = label;

            waitForCompletion = new WaitForCompletion();
            InitStarboxInfo();

            // The returned coroutine ends only after Close completes waitForCompletion.
            return
                Init()
                    //Open Popup
                    .ContinueWith(() => Display(origin))
                    //Add Listeners
                    .ContinueWith(AddListeners)
                    //Wait until closed
                    .ContinueWith(() => waitForCompletion.Await())
                    .StartAndCatch();
        }

        protected override IEnumerator Display(RectTransform origin)
        {
            starBoxInfoController.Display();
            DisplaySequence().StartAndCatch();
            return base.Display(origin);
        }

        IEnumerator DisplaySequence()
        {
            hideSequence.SafeKill();
            // A fade-in that is already running is reused; OnComplete clears the field so the next
            // display builds a fresh one.
            if (displaySequence == null)
            {
                displaySequence = DOTween.Sequence();
                // The label fades to full opacity over 0.35 s after a 0.5 s delay.
                displaySequence
                    .Join(descriptionLabel.DOFade(1f, 0.35f))
                    .SetDelay(0.5f);

                displaySequence.OnComplete(() => { displaySequence = null; });
            }

            return displaySequence.Await();
        }

        IEnumerator HideSequence()
        {
            displaySequence.SafeKill();
            if (hideSequence == null)
            {
                hideSequence = DOTween.Sequence();
                //hide description
                hideSequence.Join(descriptionLabel.DOFade(0f, 0.35f));

                hideSequence.OnComplete(() => { hideSequence = null; });
            }

            return hideSequence.Await();
        }

        public void Close()
        {
            // Completing the wait first lets the coroutine returned by Init finish while the hide
            // animation plays.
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
            SceneRoot.MasteryBoxInfoView.CloseButton.onClick.AddListener(OnCloseAction);

            base.AddListeners();
        }

        void InitStarboxInfo()
        {
            // The controller is built for MasteryBox and gets the root's odds color, which tints
            // each odds label.
            starBoxInfoController = InjectionService.Inject(new BoxInfoController(BoxType.MasteryBox, SceneRoot.MasteryBoxInfoView, SceneRoot.OddsColor));

            starBoxInfoController.Init(StarBoxConfigService.GetMasteryBoxRewardItems());
            descriptionLabel.text = LocalisationService.GetText("popup.starbox.info.mastery");
        }

        public override void Dispose()
        {
            // Disposing the box controller destroys its cloned reward rows before the base popup
            // teardown.
            starBoxInfoController.SafeDispose();

            base.Dispose();

            hideSequence.SafeKill(true);
            hideSequence = null;
            displaySequence.SafeKill(true);
            displaySequence = null;
        }
    }
}
