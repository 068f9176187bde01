/*
 * Holds the scroll view and the three letter roots; the campaign root is shared by the campaign
 * and custom-image controllers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterView : MonoBehaviour
    {
        public ScrollRect scrollView;
        public GameObject elasticTouchReceiver;
        public GameObject elasticScrollContent;

        public MailboxLetterViewStory storyLetter;
        public MailboxLetterViewGeneric attachmentLetter;
        public MailboxLetterViewGeneric campaignLetter;
    }
}
