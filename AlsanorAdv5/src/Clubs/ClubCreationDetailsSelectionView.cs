/*
 * A selection list row: an icon enabled only when selected, a label and a tap button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationDetailsSelectionView : MonoBehaviour
    {
        public Image Icon;
        public TextMeshProUGUI Text;
        public Button Button;
    }
}
