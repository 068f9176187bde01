/*
 * A disposable mailbox letter: Init binds its view and SetMessage gives it content. CanDisplay
 * checks a message config, Display shows the letter and Hide runs as a coroutine.
 */
using System;
using System.Collections;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    public interface IMailboxLetter : IDisposable
    {
        void Init(MailboxLetterView view);

        void SetMessage(MailboxMessage message);

        void Display();

        bool CanDisplay(MailboxMessageConfig config);

        IEnumerator Hide();
    }
}
