/*
 * Scene references driven by the fallback controller: the canvas, the video player, and the two
 * buttons whose CanvasGroup alpha it fades.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.VideoAds
{
    public class VideoAdsFallbackRoot: SceneRoot<VideoAdsFallbackRoot,VideoAdsFallbackController>
    {
        public Canvas Canvas;
        public VideoPlayer VideoPlayer;
        
        public CanvasGroup CallToActionButtonCanvasGroup;
        public Button CallToActionButton;

        public CanvasGroup CloseButtonCanvasGroup;
        public Button CloseButton;
    }
}
