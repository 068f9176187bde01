/*
 * Holds the scene references the shrub shop controller drives: the close button and refill timer
 * shared by all panel states, then the shop list with its two card prefabs, the already-gifted
 * view and the out-of-shrubs message, each group under its own CanvasGroup.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Shared;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Adv5.Island
{
    public class ShrubShopRoot : SceneRoot<ShrubShopRoot, ShrubShopController>
    {
        public Button CloseButton;
        public RectTransform CloseButtonRect;
        public CanvasGroup CloseButtonCanvasGroup;
        public TextMeshProUGUI ShrubTimerText;

        [Header("Shop")] 
        public RectTransform ShopPanel;
        public ScrollRect ContainerScrollRect;
        public ShrubShopCardView ShrubShopCardPrefab;
        /// <summary>
        /// Instantiated instead of the plain card for seasonal shrubs.
        /// </summary>
        public SpecialShrubShopCardView SpecialShrubShopCardPrefab;
        public CanvasGroup ShopCanvasGroup;
        
        [Header("Gifted Friend")]
        public CanvasGroup AlreadyGiftedCanvasGroup;
        public PlayerProfileAvatarView AvatarView;
        public TextMeshProUGUI GiftedFriendNameText;
        public TextMeshProUGUI GiftedFriendLevelText;
        public IsoItemUIView IsoItemUiView;

        [Header("No More Shrubs")]
        public CanvasGroup NoMoreShrubsCanvasGroup;
        public TextMeshProUGUI NoMoreShrubsText;
    }
}
