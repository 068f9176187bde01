/*
 * Holds the header and completion labels and the two colours that tint the header's star counts.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.SceneBrowser
{
    public class AdventureSceneCard : SceneCard
    {
        public TextMeshProUGUI Header;
        public TextMeshProUGUI CompletedText;
        public Color Regular;
        public Color Inactive;
    }
}
