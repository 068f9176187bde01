/*
 * Scene root for the photobook tutorial, holding references to a pointer listener, background
 * image, bubble animator and bubble text for FunnelPhotobookController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tutorial
{
    public class PhotobookTutorialRoot : SceneRoot<PhotobookTutorialRoot, FunnelPhotobookController>
    {
        public PointerListener PointerListener;
        public UnityEngine.UI.Image Background;
        public Animator BubbleAnimator;
        public TMPro.TextMeshProUGUI BubbleText;
    }
}
