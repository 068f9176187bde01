/*
 * Holds a floating tooltip's TextMeshPro label and animation event dispatcher, assigned in the
 * inspector.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class FloatingTooltipTextView : MonoBehaviour
    {
        public TextMeshProUGUI Text;
        public AnimationEventDispatcher AnimationEventDispatcher;
    }

}
