/*
 * Holds the references of a text letter: title, message and sender texts, an attachment slot, its
 * animator and an image container.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewGeneric : MonoBehaviour
    {
        public TMP_Text TitleText;
        public TMP_Text MessageText;
        public TMP_Text SenderText;
        public AttachmentView AttachmentView;
        public Animator Animator;
        public RectTransform LetterImageContainer;
    }
    
}
