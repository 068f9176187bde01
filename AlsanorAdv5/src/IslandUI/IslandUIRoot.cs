/*
 * Scene root for the island HUD, paired through its generic arguments with IslandUIController. Its
 * public fields are assigned in the Unity inspector and give the controller the HUD buttons,
 * floating text, floating avatar container and view, fullscreen toggle, storage hold indicator and
 * event button.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using UnityEngine;

namespace Alsanor.Adv5.IslandUI
{
    public class IslandUIRoot : SceneRoot<IslandUIRoot, IslandUIController>
    {
        /// <summary>
        /// A CanvasGroup sets alpha and interactivity for all HUD children at once.
        /// </summary>
        public CanvasGroup CanvasGroup;
        public NotificationIslandButtonView SettingsButton;
        public NotificationIslandButtonView StarBoxButton;
        public NotificationIslandButtonView ShopButton;
        public SeasonalButtonView SeasonalButton;
        public PlayButtonView PlayButton;
        public HolidaySaleButtonView HolidaySaleButton;
        public LifeCycleSaleButtonView LifeCycleSaleButton;
        public NotificationIslandButtonView JournalButton;
        public NotificationIslandButtonView ChallengesButton;
        public NotificationIslandButtonView SocialButton;
        public NotificationIslandButtonView IslandMapButton;
        public Island.FloatingTextView FloatingTextView;
        public RectTransform FloatingAvatarContainer;
        public PlayerProfiles.PlayerProfileAvatarView FloatingAvatarView;
        public FullscreenButtonView FullscreenButton;
        public StorageHoldIndicatorView StorageHoldIndicatorView;
        public TimeLimitedEventButtonView TimeLimitedEventButtonView;
    }
}
