/*
 * Scene root of the friends list popup. It holds the close button, the container that cards are
 * instantiated into, and the two card prefabs the controller copies.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class FriendsListPopupRoot : PopupSceneRoot<FriendsListPopupRoot, FriendsListPopupController>
    {
        public Button CloseButton;
        public RectTransform CardsContainer;
        public ProfileCardView ProfileCardPrefab;
        public TextCardView NoFriendsCardPrefab;
    }
}
