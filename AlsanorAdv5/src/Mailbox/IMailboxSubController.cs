using System.Collections;

namespace Alsanor.Adv5.Mailbox
{
    /// <summary>
    /// The abstraction for the different mailbox views: welcome, main times, hidden content.
    /// </summary>
    public interface IMailboxSubController
    {
        /// <summary>
        /// Display and Hide are coroutines, so a caller yields on them to wait for the transition.
        /// </summary>
        IEnumerator Display();

        IEnumerator Hide();

        void SwapSprites();
    }
}
