/*
 * Scene references for one store tab: its button, its animator and the dispatcher that relays
 * animation events.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Store
{
    public class StoreTabView : MonoBehaviour
    {
        public Button Button;
        public Animator Animator;
        public AnimationEventDispatcher AnimationEventDispatcher;
    }
}
