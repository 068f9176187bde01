/*
 * Extends SceneBrowserCard with scene card references: animator, preview image, description and
 * locked texts, a loading indicator, and discount and default button sprites.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class SceneCard : SceneBrowserCard
    {
        public Animator Animator;
        public Image ScenePreview;

        public TextMeshProUGUI Description;

        public TextMeshProUGUI LockedText;
        public TextMeshProUGUI LockedButtonText;

        public GameObject LoadingIndicatorContainer;
        public Image LoadingIndicator;

        public Sprite DiscountButton;
        public Sprite DefaultButton;
    }
}
