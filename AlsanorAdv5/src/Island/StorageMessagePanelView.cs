/*
 * Scene references for the storage message panel; both colours are read once, when the controller
 * builds its message layouts.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class StorageMessagePanelView : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BodyText;
        public Animator Animator;
        public CanvasGroup Icon;
        
        public Color NeutralColor = Color.gray;
        public Color WarningColor = Color.red;
    }
}
