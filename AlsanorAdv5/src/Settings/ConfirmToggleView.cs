/*
 * Pairs a confirm toggle with its label text.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Settings
{
    public class ConfirmToggleView : MonoBehaviour
    {
        public ConfirmToggle Toggle;
        public TextMeshProUGUI Text;
    }
}
