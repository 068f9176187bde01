/*
 * Holds the Unity scene references that the hatching popup controller reads: the root canvas group
 * for visibility and input, the title, the animator, the egg image, and the bark and sequence list
 * views.
 */
namespace Alsanor.Adv5.Aviary {

    using Landmark;
    using UnityEngine;
    using Core;
    using TMPro;
    using UnityEngine.UI;

    public class HatchingPopupRoot : SceneRoot<HatchingPopupRoot, HatchingPopupController> {
        public CanvasGroup RootCanvasGroup;
        public TextMeshProUGUI Title;
        public Animator PopupAnimator;
        public Image SelectedEggImage;

        [Header("Components")]
        public LandmarkBarkView BarkView;
        public SequenceListView SequenceListView;
        public FlyingLevelBadgeView FlyingLevelBadgeView;
    }
}
