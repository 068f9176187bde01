/*
 * Scene root for the mailbox overlay, exposing the buttons, toggles, texts, canvas groups and
 * animator that MailboxUIController drives.
 */
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxUIRoot : SceneRoot<MailboxUIRoot, MailboxUIController>
    {
        public Button CloseButton;
        /// <summary>
        /// Receives the SelectionView and LetterView triggers.
        /// </summary>
        public Animator UIAnimator;
        public CanvasGroup UICanvasGroup;
        public TextMeshProUGUI BackgroundText;

        [Header("BackgroundText")]
        public CanvasGroup BackgroundTextCanvasGroup;

        [Header("SideUI")]
        public Toggle InboxToggle;
        public GameObject InboxCounter;
        public TextMeshProUGUI InboxCounterText;
        /// <summary>
        /// Its value change chooses between the memory box and the inbox.
        /// </summary>
        public Toggle MemoryboxToggle;

        [Header("Buttons")]
        public CanvasGroup ButtonCanvasGroup;
        /// <summary>
        /// Disabled on press until the confirm flow re-enables it.
        /// </summary>
        public Button ClaimButton;
        public Sprite EnabledClaimButtonSprite;
        public Sprite DisabledClaimButtonSprite;
        public TextMeshProUGUI ClaimRewardText;
        public Button RejectButton;
        public TextMeshProUGUI RejectText;
    }
}
