/*
 * Holds the UI references for one letter attachment: title and value texts, an image with its
 * loading spinner, and an item preview.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Mailbox
{
    public class AttachmentView : MonoBehaviour
    {
        public TextMeshProUGUI AttachmentTitleTxt;
        public TextMeshProUGUI AttachmentValueTxt;
        public Image AttachmentImage;
        public Image AttachmentImageLoadingSpinner;
        public IsoItemUIView IsoItemUiView;
    }
}
