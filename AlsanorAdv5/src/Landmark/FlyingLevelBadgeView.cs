/*
 * Inspector references to the flying badge's animator and spinner object, and to the images for
 * the badge, the progress fill and the loading background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Landmark {
    public class FlyingLevelBadgeView : MonoBehaviour {
        public Animator FlyingLevelBadgeAnimator;
        public GameObject FlyingLevelBadgeLoadingSpinner;
        public Image FlyingLevelBadgeLoadingProgress;
        public Image FlyingLevelBadgeImage;
        public Image FlyingBadgeLoadingBackground;
    }
}
