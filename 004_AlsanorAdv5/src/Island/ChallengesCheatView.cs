using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// Buttons for debug actions on challenges; the handlers are bound elsewhere.
    /// </summary>
    public class ChallengesCheatView : MonoBehaviour
    {
        public Button SkipTimer;
        public Button EasyProgressButton;
        public Button MediumProgressButton;
        public Button HardProgressButton;
    }
}
