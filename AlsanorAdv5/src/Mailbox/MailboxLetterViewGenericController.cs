/*
 * Base for letters drawn on a MailboxLetterViewGeneric. Init binds a letter root and hides it, and
 * SetMessage stores the message and writes its texts. Display activates the root, and Hide plays
 * the hide trigger and deactivates it after half a second. Subclasses choose the root and, through
 * CanDisplay, decide which message configs they accept.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public abstract class MailboxLetterViewGenericController :  IMailboxLetter, IDisposable
    {
        protected MailboxLetterViewGeneric view;

        protected MailboxMessage message { get; private set; }

        private static readonly int HideTrigger = Animator.StringToHash("hide");
        
        public virtual void Init(MailboxLetterView view)
        {
            this.view = view.attachmentLetter;
            this.view.gameObject.SetActive(false);
            // The object is already inactive from the line above, so the letter starts hidden.
            Hide();
        }

        /// <summary>
        /// The older form, which took the letter view as a behaviour.
        /// </summary>
        public virtual void Init(MonoBehaviour view)
        {
            // Explicit cast: any other behaviour throws InvalidCastException.
            Init((MailboxLetterView) view);
        }

        public virtual void SetMessage(MailboxMessage message)
        {
            this.message = message;
            view.TitleText.text = message.EnvelopeTitleText;
            view.MessageText.text = message.LetterMessageText;
            view.SenderText.text = message.LetterSenderText;
        }

        public virtual void Display()
        {
            view.gameObject.SetActive(true);
        }

        public virtual IEnumerator Hide()
        {
            view.Animator.SafeSetTrigger(HideTrigger);
            return Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond).ContinueWith(() =>
            {
                view.gameObject.SetActive(false);
            });
        }

        public virtual void Dispose()
        {
        }

        public abstract bool CanDisplay(MailboxMessageConfig config);
    }
}
