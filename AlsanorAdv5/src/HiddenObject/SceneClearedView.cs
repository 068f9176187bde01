/*
 * Holds the scene-cleared panel's animator, its animation event relay and its two text labels, all
 * set in the inspector.
 */
using UnityEngine;

namespace Alsanor.Adv5.HiddenObject
{
    public class SceneClearedView : MonoBehaviour
    {
        public Animator Animator;
        public Core.AnimationEventDispatcher AnimationEventDispatcher;
        public TMPro.TextMeshProUGUI Text;
        public TMPro.TextMeshProUGUI VFXText;
    }
}
