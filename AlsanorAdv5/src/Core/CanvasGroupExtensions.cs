using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class CanvasGroupExtensions
    {
        public const float DefaultFadeDuration = 0.2f;

        /// <summary>
        /// A hidden group is transparent and takes no touches; a shown one is opaque and takes them.
        /// </summary>
        public static void SetVisible(this CanvasGroup canvasGroup, bool visible)
        {
            canvasGroup.alpha = visible ? 1f : 0f;
            canvasGroup.interactable = visible;
            canvasGroup.blocksRaycasts = visible;
        }

        /// <summary>
        /// Fades to shown or hidden; touches are blocked during the fade and taken again only once
        /// it has shown.
        /// </summary>
        public static IEnumerator SetVisibleAsync(this CanvasGroup canvasGroup, bool visible, float duration = DefaultFadeDuration)
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            return Coroutines.Coroutines.ContinueWith(canvasGroup.DOFade(visible ? 1f : 0f, duration).Await(), () => canvasGroup.SetVisible(visible));
        }
    }
}
