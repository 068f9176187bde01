/*
 * Scene references for one name slot: its animator and the text field for the item name.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Adv5.TimeAttack
{
    public class ItemNameView : MonoBehaviour
    {
        public Animator Animator;
        public TextMeshProUGUI ItemName;
    }
}
