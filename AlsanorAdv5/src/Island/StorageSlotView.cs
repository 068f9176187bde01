/*
 * Holds the scene references that StorageSlotController fills, fades and listens to; it has no
 * logic of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Island
{
    public class StorageSlotView : MonoBehaviour, ICellView
    {
        public Image Image;
        public IsoItemUIView IsoItemUiView;

        public GameObject Preloader;
        public Image PreloaderProgress;

        public TextMeshProUGUI Name;
        public TextMeshProUGUI FlowersText;
        public TextMeshProUGUI TileSizeText;
        /// <summary>
        /// Badge that shows the slot's amount only when it is above one.
        /// </summary>
        public NotificationBadgeView Counter;

        public PointerListener PointerListener;
        public GameObject BowImage;

        public CanvasGroup CanvasGroup;
    }
}
