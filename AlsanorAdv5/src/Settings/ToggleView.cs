/*
 * Pairs a standard UI toggle with its label text.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Settings
{
    public class ToggleView : MonoBehaviour
    {
        public Toggle Toggle;
        public TextMeshProUGUI Text;
    }
}
