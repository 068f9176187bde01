/*
 * Holds the hidden object UI scene's references, which the controller type named in SceneRoot
 * works with. They include item name and chest prefabs, layout containers, the pause, hint and
 * fullscreen controls, the bonus bar, the drawer, and missed-touch feedback.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PennyHunt;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.HiddenObject
{
    public class HiddenObjectUIRoot : SceneRoot<HiddenObjectUIRoot, HiddenObjectUIController>
    {
        public ItemNameView ItemNameViewPrefab;
        /// <summary>
        /// This is a SpriteRenderer rather than a UI Image, unlike most of the other references
        /// here.
        /// </summary>
        public SpriteRenderer ChestPrefab;
        public Transform ItemNameContainer;
        public Button PauseButton;
        public BonusBarView BonusBar;
        public HintButtonView HintButton;
        public HintView Hint;
        public DrawerView Drawer;
        public RectTransform MissedTouch;
        public Animator MissedTouchAnimator;
        public Transform CollectedItemTextPrototype;
        public Transform CollectedItemTextContainer;
        public RectTransform TopUI;
        public RectTransform BottomUI;
        public FullscreenButtonView FullscreenButtonView;
    }
}
