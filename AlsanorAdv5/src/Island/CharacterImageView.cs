/*
 * Holds the inspector-assigned card, lock, availability and glow images, the amount text and the
 * button of one character card display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class CharacterImageView : MonoBehaviour
    {
        public Image ImageCharacterCards;
        public Image ImageLocked;
        public Image ImageAvailable;
        public Image Glow;
        public TextMeshProUGUI Amount;
        public Button Button;
    }
}
