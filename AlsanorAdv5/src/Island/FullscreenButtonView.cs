/*
 * Holds inspector references for a button: fullscreen and window sprites, its image, and its touch
 * receiver.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class FullscreenButtonView : MonoBehaviour {
        public Sprite FullscreenSprite;
        public Sprite WindowSprite;

        public Image ButtonImage;
        public TouchInteractionReceiver TouchInteractionReceiver;
    }
}
