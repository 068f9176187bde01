/*
 * Holds the Image shown as the drink being dragged; its controller sets the sprite and moves it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkDraggingView : MonoBehaviour
    {
        public Image Image;
    }
}
