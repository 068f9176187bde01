using System;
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

        /// <summary>
        /// Raised every frame, for the cheat controller to refresh its buttons.
        /// </summary>
        public event Action OnUpdate;

        private void Update()
        {
            if (OnUpdate != null)
            {
                OnUpdate();
            }
        }
    }
}
