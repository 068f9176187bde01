using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The panel that shows a story character's picture, as on the photobook's detail page.
    /// </summary>
    public class CharacterPanelView : MonoBehaviour
    {
    }
}
