/*
 * Bundles the inspector-wired parts of the clue-found panel: animator, title and clue text, clue
 * image, animation event relay and a touch-blocking pointer listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.HiddenObject
{
    public class ClueFoundView : MonoBehaviour
    {
        public Animator Animator;
        public TMPro.TextMeshProUGUI TitleText;
        public TMPro.TextMeshProUGUI ClueText;
        public Image ClueImage;
        public Core.AnimationEventDispatcher AnimationEventDispatcher;
        public Core.PointerListener TouchBlocker;
    }
}
