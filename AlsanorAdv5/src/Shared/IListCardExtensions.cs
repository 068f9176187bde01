/*
 * Builds DOTween sequences that slide and fade a set of cards in or out of a viewport, one card
 * after another. Each card gets its own sub-sequence from MoveCellView, which moves the card's
 * vertical offset and fades its alpha together. The parent sequence starts each card 0.03 s after
 * the one before it, so 10 cards of 0.3 s each finish after 0.27 + 0.3 = 0.57 s. Hide also resets
 * every card's offset and alpha once it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public static class IListCardExtensions
    {
        private const float AnimationDelay = 0.03f;
        private const float AnimationDuration = 0.3f;
    
        public static Sequence ShowCardsSequence(this IEnumerable<IListCard> cards, RectTransform viewPort)
        {
            Sequence sequence = DOTween.Sequence();
            float time = 0f;
            foreach (IListCard card in cards)
            {
                // Insert at a growing time, rather than Append, so that the cards overlap and form
                // a staggered wave. Each card starts half the viewport height down and rises to
                // offset 0 while fading in from alpha 0.
                sequence.Insert(time, MoveCellView(card.Scaler, viewPort.rect.height * 0.5f, 0, card.CanvasGroup, 0f, 1f,
                    AnimationDuration));
                time += AnimationDelay;
            }

            return sequence;
        }

        public static Sequence HideCardsSequence(this IEnumerable<IListCard> cards, RectTransform viewPort)
        {
            Sequence sequence = DOTween.Sequence();
            float time = 0f;
            foreach (IListCard card in cards)
            {
                sequence.Insert(time, MoveCellView(card.Scaler, 0, viewPort.rect.height * 0.5f, card.CanvasGroup, 1, 0f,
                    AnimationDuration));
                time += AnimationDelay;
            }

            // This enumerates cards a second time, when the hide ends. It puts each card back at
            // offset 0 and alpha 1.
            sequence.OnComplete(() =>
            {
                foreach (IListCard card in cards)
                {
                    card.Scaler.VerticalOffset = 0;
                    card.CanvasGroup.alpha = 1;
                }
            });
            return sequence;
        }

        private static Sequence MoveCellView(HorizontalCellViewScaler scaler, float from, float to, CanvasGroup canvasGroup,
            float fromAlpha, float toAlpha, float duration)
        {
            // The start values are written when the sequence is built, not when it plays. A
            // staggered card therefore jumps to its start state at once and holds it until its
            // turn comes.
            scaler.VerticalOffset = from;
            canvasGroup.alpha = fromAlpha;
            scaler.Update();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => scaler.VerticalOffset, value => scaler.VerticalOffset = value, to, duration)
                .SetEase(Ease.InOutQuad));
            // Join runs the fade alongside the offset tween, so both end after the same duration.
            sequence.Join(canvasGroup.DOFade(toAlpha, duration));
            return sequence;
        }
    }
}
