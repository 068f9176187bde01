/*
 * Places a tutorial speech bubble on screen and drives its animator: Init sets a default advisor
 * icon and the tap-to-continue label, then the FadeIn variants write the text, pick an arrow and
 * pivot, move the bubble to a world point and fire the fade-in trigger. FadeOut fires the fade-out
 * trigger and hides the tap-to-continue label at once, without waiting for the animation. The
 * text, arrows, pivot and animator all live on the scene root, so each call changes whatever the
 * last call left behind.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using static Alsanor.Adv5.Core.AnimatorExtensions;
using static Alsanor.Adv5.Core.TransformExtensions;

namespace Alsanor.Adv5.Tutorial
{
    /// <summary>
    /// Shows the advisor bubble with localised text and one of four arrow corners.
    /// </summary>
    public class SpeechBubbleController : SceneController<SpeechBubbleController, SpeechBubbleRoot>
    {
        public override IEnumerator Init()
        {
            // The icon and label are set before base.Init runs, so the bubble already has content
            // when the base setup finishes.
            SetIcon(SpeechBubbleAdvisor.MrsTalbot);
            SetLocalisation();
            return base.Init();
        }

        private void SetLocalisation()
        {
            SceneRoot.TabToContinueText.text = LocalisationService.GetText("tutorial.tap_to_continue");
        }

        /// <summary>
        /// Out-of-range advisors and null sprites leave the current icon unchanged.
        /// </summary>
        public void SetIcon(SpeechBubbleAdvisor advisor)
        {
            // The index is the advisor's enum value, so advisor order must match the order of the
            // sprite array on the root.
            if (SceneRoot.AdvisorIcons == null || (int) advisor >= SceneRoot.AdvisorIcons.Length)
                return;

            var icon = SceneRoot.AdvisorIcons[(int) advisor];
            if (icon != null)
                SceneRoot.Icon.sprite = icon;
        }

        public void FadeIn(string locaKey, Vector3 worldPos, SpeechBubbleArrowPosition arrowPos = SpeechBubbleArrowPosition.BottomLeft)
        {
            // Clears stale triggers so a queued fade-out does not fire after this fade-in.
            SceneRoot.Animator.ResetAllTriggers();
            FadeInLocalized(LocalisationService.GetText(locaKey), worldPos, arrowPos);
        }

        /// <summary>
        /// Unlike the key-based overload, this one does not reset animator triggers, so a pending
        /// fade-out trigger can still fire after it.
        /// </summary>
        public void FadeInLocalized(string text, Vector3 worldPos, SpeechBubbleArrowPosition arrowPos = SpeechBubbleArrowPosition.BottomLeft)
        {
            SceneRoot.Text.text = text;
            // The pivot is switched before the position is assigned, so worldPos lands on the
            // arrow tip of the new layout; setting the position first would leave the bubble
            // offset by the old pivot.
            SwitchArrowPosition(arrowPos, false);
            SceneRoot.RectTransform.position = worldPos;
            SceneRoot.Animator.SetTrigger(Const.FadeInTrigger);
        }

        /// <summary>
        /// A null key keeps the current text and only replays the fade-in.
        /// </summary>
        public void FadeIn(string locaKey = null)
        {
            if (locaKey != null)
            {
                SceneRoot.Text.text = LocalisationService.GetText(locaKey);
            }
            SceneRoot.Animator.SetTrigger(Const.FadeInTrigger);
        }

        /// <summary>
        /// The label stays visible until FadeOut hides it; the FadeIn methods do not touch it.
        /// </summary>
        public void ShowTabToContinue()
        {
            SceneRoot.TabToContinueText.gameObject.SetActive(true);
        }

        private void SwitchArrowPosition(SpeechBubbleArrowPosition position, bool keepPivot)
        {
            SceneRoot.BottomLeftArrow.gameObject.SetActive(false);
            SceneRoot.TopLeftArrow.gameObject.SetActive(false);
            SceneRoot.BottomRightArrow.gameObject.SetActive(false);
            SceneRoot.TopRightArrow.gameObject.SetActive(false);
            // Arrow objects are all cleared first so exactly one, or none, stays visible.
            var oldPivot = SceneRoot.RectTransform.pivot;
            switch (position)
            {
                case SpeechBubbleArrowPosition.BottomLeft:
                    SceneRoot.BottomLeftArrow.gameObject.SetActive(true);
                    // Pivots sit at the arrow tip, so the world position passed in is where the
                    // arrow points; values above 1 reach past the bubble edge.
                    SceneRoot.RectTransform.pivot = Const.PivotBottomLeft;
                    break;
                case SpeechBubbleArrowPosition.BottomRight:
                    SceneRoot.BottomRightArrow.gameObject.SetActive(true);
                    SceneRoot.RectTransform.pivot = Const.PivotBottomRight;
                    break;
                case SpeechBubbleArrowPosition.TopLeft:
                    SceneRoot.TopLeftArrow.gameObject.SetActive(true);
                    SceneRoot.RectTransform.pivot = Const.PivotTopLeft;
                    break;
                case SpeechBubbleArrowPosition.TopRight:
                    SceneRoot.TopRightArrow.gameObject.SetActive(true);
                    SceneRoot.RectTransform.pivot = Const.PivotTopRight;
                    break;
                // Left and Right reuse the bottom arrow art but pivot on the vertical middle of
                // the side edge.
                case SpeechBubbleArrowPosition.Left:
                    SceneRoot.BottomLeftArrow.gameObject.SetActive(true);
                    SceneRoot.RectTransform.pivot = Const.PivotLeft;
                    break;
                case SpeechBubbleArrowPosition.Right:
                    SceneRoot.BottomRightArrow.gameObject.SetActive(true);
                    SceneRoot.RectTransform.pivot = Const.PivotRight;
                    break;
                // No arrow is shown, and the bubble is centred on worldPos.
                case SpeechBubbleArrowPosition.None:
                    SceneRoot.RectTransform.pivot = Const.PivotCenter;
                    break;
            }

            if (keepPivot)
            {
                SceneRoot.RectTransform.pivot = oldPivot;
            }
        }

        public void FadeOut()
        {
            SceneRoot.Animator.SetTrigger(Const.FadeOutTrigger);
            // The label hides immediately while the bubble fades under the animator's control.
            SceneRoot.TabToContinueText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pivot values are fractions of the bubble rect, matched to the arrow art.
        /// </summary>
        private static class Const
        {
            public static readonly int FadeInTrigger = Animator.StringToHash("fadein");
            public static readonly int FadeOutTrigger = Animator.StringToHash("fadeout");

            public static readonly Vector2 PivotCenter = new Vector2(0.5f, 0.5f);
            public static readonly Vector2 PivotLeft = new Vector2(0f, 0.5f);
            public static readonly Vector2 PivotRight = new Vector2(1f, 0.5f);
            public static readonly Vector2 PivotBottomRight = new Vector2(0.96f, 0f);
            /// <summary>
            /// For example, on a 200 by 100 bubble this pivot puts worldPos 11.4 units in from the
            /// left edge on the bottom edge.
            /// </summary>
            public static readonly Vector2 PivotBottomLeft = new Vector2(0.057f, 0f);
            public static readonly Vector2 PivotTopLeft = new Vector2(0.057f, 1.04f);
            public static readonly Vector2 PivotTopRight = new Vector2(0.96f, 1.04f);
        }
    }
}
