/*
 * Holds the scene references that an envelope controller writes to: texts, stamp and background
 * renderers, fallbacks, the seal, and the sorting group used when the envelope is resolved.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxEnvelopeView : MonoBehaviour
    {
        public Animator Animator;
        public AnimationClip OpenAnimationClip;
        public TMPro.TextMeshPro TitleText;
        public TMPro.TextMeshPro AddressText;
        /// <summary>
        /// May be left unassigned; Bind checks it for null before writing the date.
        /// </summary>
        public TMPro.TextMeshPro SendDate;
        public GameObject ExpiryContainer;
        public GameObject Border;
        public TMPro.TextMeshPro ExpiryText;
        public TMPro.TextMeshPro ExpiryDate;
        public SpriteRenderer StampSpriteRenderer;
        public Sprite FallbackStampSprite;
        public Sprite FallbackBackgroundSprite;
        public Color FallbackEnvelopeColor;
        public Renderer BackgroundRenderer;
        public SpriteRenderer BrokenSeal;

        // Story envelopes
        public EnvelopeColorPalette ColorPalette;

        public SortingGroup EnvelopeSortingGroup;
    }
}
