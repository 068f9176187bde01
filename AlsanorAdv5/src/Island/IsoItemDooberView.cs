/*
 * Two UI images, an item sprite and an animation frame, for iso-item copies.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class IsoItemDooberView : MonoBehaviour
    {
        public Image Item;
        public Image Animation;
    }
}
