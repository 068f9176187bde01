using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The controls shown on a friend's island in place of the player's own island UI: the way
    /// home, the next friend, the shrub shop and the friend's name.
    /// </summary>
    public class FriendsIslandUIRoot : SceneRoot<FriendsIslandUIRoot, FriendsIslandUIController>
    {
        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI FriendNameText;
        public Button HomeButton;
        public Button VisitNextFriendButton;
        public Image VisitNextFriendHighlightImage;
        public Button ShrubShopButton;
        public RectTransform ShrubShopButtonRect;
        public Animator ShrubShopButtonAnimator;
        public CanvasGroup ShrubShopCanvasGroup;
    }
}
