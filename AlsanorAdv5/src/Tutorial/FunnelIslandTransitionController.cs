/*
 * Plays a fake loading overlay built on a spotlight mask centred on the loading icon. Display
 * activates the root and resets the icon and fill. It then places the hole open and transparent
 * over the icon, starts the spinner and a slow fill, and returns a coroutine that closes the hole
 * to size one and full alpha in 0.55 s. Hide completes the fill, plays the spinner hide and icon
 * exit tweens, and reopens and fades the hole before it deactivates the root. ShowSpinner and
 * HideAsync share fakeLoadingSequence.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Cutscene;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.IslandUI;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial {
    
    public class FunnelIslandTransitionController : SceneController<FunnelIslandTransitionController, FunnelIslandTransitionRoot>
    {
        /// <summary>
        /// Duration of both the spotlight close in Display and the reopen in HideAsync.
        /// </summary>
        const float TransitionTime = 0.55f;

        /// <summary>
        /// Slow fill tween from ShowSpinner; it is killed before a new one starts and again when
        /// hiding, so the old fill cannot keep writing fillAmount.
        /// </summary>
        Sequence fakeLoadingSequence;

        readonly int spinnerShowTrigger = Animator.StringToHash("spinner_show");
        readonly int spinnerHideTrigger = Animator.StringToHash("spinner_hide");

        readonly Vector3 punchScale = new Vector3(0.1f, 0.1f, 0.1f);
        /// <summary>
        /// Icon scale while hidden; ShowSpinner grows it to one and HideAsync shrinks it back to
        /// this.
        /// </summary>
        readonly Vector3 iconHiddenScale = new Vector3(0.001f, 0.001f, 0.001f);

        /// <summary>
        /// Open hole size, set instantly by SetupHole and tweened back to by HideAsync; the closed
        /// size below is one unit.
        /// </summary>
        readonly Vector3 openedSpotlightScale = new Vector2(4500, 4500);
        readonly Vector3 closedSpotlightScale = new Vector2(1f, 1f);

        public IEnumerator Display()
        {
            SceneRoot.gameObject.SetActive(true);
            // Clears triggers left over from an earlier show or hide so a stale spinner trigger
            // does not fire on this run.
            SceneRoot.Animator.ResetAllTriggers();

            SceneRoot.LoadingIcon.localScale = iconHiddenScale;
            SceneRoot.LoadingProgress.fillAmount = 0;

            // Order matters: the hole must already sit open and transparent at the icon, because
            // AnimateSpotlight tweens from the current Center, Size and alpha.
            SetupHole();
            ShowSpinner();

            // The caller must run this coroutine for the spotlight to close; the spinner and fill
            // tweens already run on their own.
            return AnimateSpotlight(closedSpotlightScale, 1f, TransitionTime);
        }

        public void Hide()
        {
            // Returns at once; the reopen and deactivation run in the coroutine started here, so
            // callers cannot wait for them.
            CoroutinesExtension.StartAndCatch(HideAsync());
        }

        IEnumerator HideAsync()
        {
            fakeLoadingSequence.SafeKill(true);
            
            // Fills to 100% in 0.1 s, fires spinner_hide, then punches and shrinks the icon in
            // 0.275 s each, all alongside the spotlight reopen below.
            var fakeSequence = DOTween.Sequence()
                .Append(SceneRoot.LoadingProgress.DOFillAmount(1.0f, 0.1f))
                .AppendCallback(() => HideSpinner())
                .Append(SceneRoot.LoadingIcon.DOPunchScale(punchScale, 0.275f, 1, 1))
                .Append(SceneRoot.LoadingIcon.DOScale(iconHiddenScale, 0.275f));

            // The root is deactivated only after the 0.55 s reopen and fade have finished.
            return AnimateSpotlight(openedSpotlightScale, 0f, TransitionTime)
                    .ContinueWith(() =>
                    {
                        SceneRoot.gameObject.SetActive(false);
                    });
        }

        IEnumerator AnimateSpotlight(Vector2 size, float alpha, float duration)
        {
            var iconPosition = SceneRoot.IconImage.transform.position;
            // Icon position converted into mask space, recomputed on each call so the hole follows
            // wherever the icon is at that moment.
            var contentOffset = SceneRoot.PortableHole.WorldToSpotlightPos(iconPosition, SceneRoot.Canvas.worldCamera, SceneRoot.Canvas.GetComponent<RectTransform>());

            // Join runs the move, resize and fade in parallel from their current values, so all
            // three finish after the same duration.
            return DOTween.Sequence()
                .Join(DOTween.To(() => SceneRoot.PortableHole.Center,
                                 x => SceneRoot.PortableHole.Center = x,
                                 contentOffset,
                                 duration))
                .Join(DOTween.To(() => SceneRoot.PortableHole.Size,
                                 x => SceneRoot.PortableHole.Size = x,
                                 size,
                                 duration))
                .Join(SceneRoot.PortableHole.DOFade(alpha, duration))
                .Await();
        }

        void SetupHole()
        {
            var iconPosition = SceneRoot.IconImage.transform.position;
            var contentOffset = SceneRoot.PortableHole.WorldToSpotlightPos(iconPosition, SceneRoot.Canvas.worldCamera, SceneRoot.Canvas.GetComponent<RectTransform>());

            SceneRoot.PortableHole.Center = contentOffset;
            SceneRoot.PortableHole.Size = openedSpotlightScale;
            // With alpha zero at the open size the mask starts invisible, and Display then fades
            // it in while it closes.
            SceneRoot.PortableHole.color = SceneRoot.PortableHole.color.GetColorWithAlpha(0f);
        }

        void ShowSpinner()
        {
            SceneRoot.LoadingIcon.DOScale(Vector3.one, 0.275f);
            SceneRoot.Animator.SetTrigger(spinnerShowTrigger);
            
            fakeLoadingSequence.SafeKill(true);
            // Fills to 75% over 3 s and stops there; HideAsync later takes it to 100%.
            fakeLoadingSequence = DOTween.Sequence()
                .Append(SceneRoot.LoadingProgress.DOFillAmount(0.75f, 3f));
        }

        void HideSpinner()
        {
            SceneRoot.Animator.SetTrigger(spinnerHideTrigger);
        }
    }
}
