using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// One photo on the photobook's index: its name, how far the player has come with it, and the
    /// button that opens its page.
    /// </summary>
    public class PhotobookPhotoCardView : MonoBehaviour
    {
        public Button Button;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI ProgressText;
    }
}
