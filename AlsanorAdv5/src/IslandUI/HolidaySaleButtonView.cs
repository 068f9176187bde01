using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.IslandUI
{
    /// <summary>
    /// Scene references for the holiday sale button: the countdown text and the sale's
    /// highlighted item.
    /// </summary>
    public class HolidaySaleButtonView : MonoBehaviour
    {
        public Animator Animator;
        public TextMeshProUGUI Text;
        public Button Button;
        public Image Item;
    }
}
