/*
 * Holds the title text and the button of one localisation test card.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Testing
{
    public class LocalisationTestCard : MonoBehaviour
    {
        public TextMeshProUGUI TitleText;
        public Button Button;
    }
}
