/*
 * Drives one envelope in the mailbox list. Bind attaches it to a MailboxEnvelopeView and fills the
 * title, address, date and stamp, and subclasses add expiry labels, colors and seals. The message
 * is fixed at construction but the view can be rebound, so every member that touches view needs
 * Bind to have run first. ResolveEnvelope plays the closing animation and returns a wait of the
 * same length, so the caller resumes after it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class BaseEnvelopeController : IScrollableController, IDisposable
    {
        protected MailboxEnvelopeView view;
        protected readonly MailboxMessage message;
        protected BaseEnvelopeController(MailboxMessage message)
        {
            this.message = message;
        }

        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        [Inject]
        public MailboxDownloader MailboxDownloader { protected get; set; }

        public MailboxMessage Message => message;

        public virtual void Bind(MonoBehaviour view)
        {
            // The cast uses as, so a view of any other type leaves the field null and the next
            // line throws.
            this.view = view as MailboxEnvelopeView;
            this.view.gameObject.SetActive(true);
            this.view.Animator.enabled = false;

            if (this.view.SendDate != null)
            {
                this.view.SendDate.text = LocalisationService.GetLocalisedDateWithAbbrev(message.CreatedDate);
            }
            this.view.TitleText.text = message.EnvelopeTitleText;
            this.view.AddressText.text = $"{message.LetterSenderText}\n{message.EnvelopeAddressText}";
            // Resets the scale on every bind, so a view rebound from another envelope does not
            // keep its old size.
            UpdateSize(Vector3.one);
            SwapSprites();
        }

        private const float BaseScale = .79f;

        /// <summary>
        /// Scales relative to BaseScale: a scale of (1.2, 1.2, 1) gives (0.948, 0.948, 0.79).
        /// </summary>
        public void UpdateSize(Vector3 scale)
        {
            view.gameObject.transform.localScale = BaseScale * scale;
        }

        public bool IsBoundTo(MonoBehaviour view)
        {
            return view == this.view;
        }

        public void SwapSprites()
        {
            SwapStamp();
        }

        public void SetVisible(bool value)
        {
            view.gameObject.SetActive(value);
        }

        public void Dispose()
        {
        }

        protected virtual string GetStampAssetName()
        {
            return string.Empty;
        }

        private void SwapStamp()
        {
            MailboxDownloader.SwapSprite(view.StampSpriteRenderer, MailboxConstants.CharacterReferenceSizeStamp, GetStampAssetName(), view.FallbackStampSprite);
        }

        public void OnClick()
        {
            // Shrinks to 98% at once and tweens back over 0.2 s, for example from 0.79 to 0.7742
            // and back.
            var originalScale = view.gameObject.transform.localScale;
            view.gameObject.transform.localScale *= 0.98f;
            view.gameObject.transform.DOScale(originalScale, 0.2f);
        }

        public virtual IEnumerator ResolveEnvelope(Vector3 worldPoint)
        {
             view.transform.DOScale(0.1f, 0.2f).OnComplete(() =>
             {
                 view.gameObject.SetActive(false);
             });
             // The wait matches the 0.2 s tween, so a caller yielding on this resumes once the
             // envelope has shrunk.
             return Coroutines.Coroutines.Yield(new WaitForSeconds(0.2f));
        }
    }
}
