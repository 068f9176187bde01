/*
 * References to the start button and the description text that
 * SpotTheDifferenceTapToStartController wires up and fills.
 */
using TMPro;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceTapToStartRoot : SceneRoot<SpotTheDifferenceTapToStartRoot,
        SpotTheDifferenceTapToStartController>
    {
        public Button StartButton;
        public TextMeshProUGUI DescriptionText;
    }
}
