/*
 * Scene references for the tutorial island UI: the shop and play button transforms, their glow and
 * button animators, and the shop icon that receives a sprite highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Tutorial {
    public class FunnelIslandUIRoot : SceneRoot<FunnelIslandUIRoot, FunnelIslandUIController>
    {
        public RectTransform ShopButton;
        public RectTransform PlayButton;
        public Animator ShopButtonGlowAnimator;
        public Animator ShopButtonAnimator;
        public Animator PlayButtonGlowAnimator;
        public Animator PlayButtonAnimator;

        public Image ShopButtonIcon;
    }

}
