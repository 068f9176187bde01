using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// One inventory slot of the adventure UI: the picture of the pickup it holds.
    /// </summary>
    public class SlotView : MonoBehaviour
    {
        public Image Image;
    }
}
