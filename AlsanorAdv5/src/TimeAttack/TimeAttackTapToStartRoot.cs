/*
 * Holds the start button and description text of the tap-to-start overlay.
 */
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using TMPro;

namespace Alsanor.Adv5.TimeAttack
{
    public class TimeAttackTapToStartRoot : SceneRoot<TimeAttackTapToStartRoot, TimeAttackTapToStartController>
    {
        public Button StartButton;

        public TextMeshProUGUI DescriptionText;
    }
}
