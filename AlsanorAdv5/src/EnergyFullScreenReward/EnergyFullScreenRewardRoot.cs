/*
 * Scene root that exposes the animator whose states the controller switches and the transform
 * where doobers spawn.
 */
using Alsanor.Coroutines;
using Alsanor.Logging;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.EnergyFullScreenReward {
    public class EnergyFullScreenRewardRoot : SceneRoot<EnergyFullScreenRewardRoot, EnergyFullScreenRewardController> {
        public Animator EnergyRefillAnimator;
        public Transform DoobersSpawningAnchor;
    }
}
