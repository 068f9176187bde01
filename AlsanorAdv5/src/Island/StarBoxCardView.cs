/*
 * Holds the inspector-assigned references for one star box card: text labels, image, item view,
 * button, animator, and a preloader object with its progress image.
 */
namespace Alsanor.Adv5.Island
{
    using Shared;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    // ReSharper disable InconsistentNaming
    public class StarBoxCardView : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Subtitle;
        public TextMeshProUGUI Rarity;
        public Image Image;
        public IsoItemUIView IsoItemUiView;
        public Button CardButton;
        public Animator CardAnimator;
        public GameObject Preloader;
        public Image PreloaderProgress;
        public Canvas canvas;
    }
}
