/*
 * Holds the serialized scene references that ShrubShopV2Controller reads: panels, texts, card
 * prefabs, tabs and the loyalty card. It also declares the loyalty root as a sub-scene.
 */
using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    public class ShrubShopV2Root : SceneRoot<ShrubShopV2Root, ShrubShopV2Controller>
    {
        public Button CloseButton;
        /// <summary>
        /// Its world x is the lower bound for the island shop button while the panel slides.
        /// </summary>
        public RectTransform CloseButtonRect;
        public CanvasGroup CloseButtonCanvasGroup;
        /// <summary>
        /// Shared by all three panel states to show the refill countdown.
        /// </summary>
        public TMPro.TextMeshProUGUI ShrubTimerText;

        [Header("Shop")]
        public RectTransform ShopPanel;
        public ScrollRect ContainerScrollRect;
        public ShrubShopCardView ShrubShopCardPrefab;
        /// <summary>
        /// Used for seasonal shrubs; the controller casts those cards to this type.
        /// </summary>
        public SpecialShrubShopCardView SpecialShrubShopCardPrefab;
        /// <summary>
        /// Exactly one of this and the two other state canvas groups is active at a time.
        /// </summary>
        public CanvasGroup ShopCanvasGroup;
    
        [Header("Gifted Friend")]
        public CanvasGroup AlreadyGiftedCanvasGroup;
        public Alsanor.Adv5.PlayerProfiles.PlayerProfileAvatarView AvatarView;
        public TMPro.TextMeshProUGUI GiftedFriendNameText;
        public TMPro.TextMeshProUGUI GiftedFriendLevelText;
        /// <summary>
        /// Shows the shrub the friend currently has placed.
        /// </summary>
        public Shared.IsoItemUIView IsoItemUiView;

        [Header("No More Shrubs")]
        public CanvasGroup NoMoreShrubsCanvasGroup;
        public TMPro.TextMeshProUGUI NoMoreShrubsText;
        
        [Header("Tabs")]
        public RectTransform TabHighlight;
        public Shared.TabAnimationData TabAnimationData;
        public Shared.TabView ShopTab;
        public Shared.TabView LoyaltyCardTab;
        
        [Header("Categories")]
        public GameObject Shop;
        public GameObject LoyaltyCard;
        
        [Header("Loyalty")]
        public ShrubLoyalty.LoyaltyCardView LoyaltyCardView;
        public TMPro.TextMeshProUGUI LoyaltyText;

        /// <summary>
        /// Declares ShrubLoyaltyRoot as a sub-scene of this root.
        /// </summary>
        public override System.Type[] GetSubScenes()
        {
            return new[] { typeof(ShrubLoyalty.ShrubLoyaltyRoot) };
        }
    }
}
