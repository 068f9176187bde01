/*
 * Inspector references for the life-cycle sale button: animator, countdown text, button.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandUI
{
    public class LifeCycleSaleButtonView : MonoBehaviour
    {
        public Animator Animator;
        public TextMeshProUGUI Text;
        public Button Button;
    }
}
