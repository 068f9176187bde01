/*
 * Shows a social user's profile in a popup: an editable view for the local player, or a read-only
 * view with report, unreport and visit actions for anyone else. Init saves the user and the
 * current HUD type and blocks touch. It then chains the base init, text setup, picture loading,
 * hiding the HUD, blurring, a hidden layout pass, display and listener wiring, before it unblocks
 * touch and may start a tutorial. Button handlers start chained coroutines, and the avatar and
 * name handlers lock the edit buttons until their sub-flow ends. Closing removes the blur and
 * restores the HUD type saved in Init.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.HiddenObject;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfilePopupRootController :
        PopupSceneController<PlayerProfilePopupRootController, PlayerProfilePopupRoot>
    {
        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        [Inject]
        public IFacebookService FacebookService { private get; set; }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }

        [Inject]
        public TutorialStateService TutorialStateService { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        /// <summary>
        /// User to be portrayed in this scene
        /// </summary>
        private ISocialUser user;

        /// <summary>
        /// Read in Init before the HUD is hidden, so that Hide(true) and a failed Facebook login
        /// can show the same HUD group again.
        /// </summary>
        private HudGroupType previousHud;

        /// <summary>
        /// The user is stored first because InitText and LoadUserImage read it. The origin
        /// transform is only used by Display, late in the chain.
        /// </summary>
        public IEnumerator Init(RectTransform origin, ISocialUser user)
        {
            this.user = user;
            previousHud = HudController.CurrentHudType();

            // Stays off until LoadUserImage turns it on for the picture request.
            SceneRoot.Spinner.SetActive(false);

            // Touch stays blocked through blur, layout and display. The unblock step comes after
            // AddListeners, so no button can be pressed before its handler is wired.
            InjectionService.Inject<BlockTouchCommand>(new BlockTouchCommand()).Execute();
            // Runs before base.Init so the text fields have values straight away. The chain calls
            // InitText again once base.Init has finished.
            InitText();

            // The order matters: the HUD is hidden and the screen blurred before the layout pass.
            // Display runs only after the popup has been laid out at zero alpha.
            return base.Init()
                .ContinueWith(() =>
                {
                    InitText();
                })
                .ContinueWith(() =>
                {
                    LoadUserImage();
                })
                .ContinueWith(() => HudController.Hide(false))
                .ContinueWith(() =>
                {
                    BlurController.Blur(BlurCamera.All, typeof(PlayerProfilePopupRootController));
                })
                .ContinueWith(ApplyInitialLayouting)
                .ContinueWith(() => Display(origin))
                .ContinueWith(AddListeners)
                .ContinueWith(() =>
                    InjectionService.Inject<UnblockTouchCommand>(new UnblockTouchCommand()).Execute()
                )
                .ContinueWith(TryToStartTutorial);
        }

        /// <summary>
        /// Each edit action has two buttons, the button itself and its container, and both call the
        /// same handler.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            SceneRoot.CloseButton.onClick.AddListener(OnCloseAction);
            SceneRoot.ReportButton.onClick.AddListener(OnReportUserAction);
            SceneRoot.UnReportButton.onClick.AddListener(OnUnReportUserAction);
            SceneRoot.ChangeAvatarButton.onClick.AddListener(OnChangeAvatarButton);
            SceneRoot.ChangeAvatarContainerButton.onClick.AddListener(OnChangeAvatarButton);
            SceneRoot.ChangeNameButton.onClick.AddListener(OnChangeNameButton);
            SceneRoot.ChangeNameContainerButton.onClick.AddListener(OnChangeNameButton);
            SceneRoot.VisitButton.onClick.AddListener(OnVisitButton);
            SceneRoot.FacebookButton.onClick.AddListener(OnConnectButton);
        }

        /// <summary>
        /// Loads the avatar selection scene additively and waits for the bool its Display returns.
        /// The edit buttons stay locked until that scene reports back.
        /// </summary>
        private void OnChangeAvatarButton()
        {
            LockButtons();
            SceneLoader.Load<PlayerProfileAvatarSelectionRootController>(typeof(PlayerProfileAvatarSelectionRoot), LoadSceneMode.Additive, true)
                .ContinueWith((PlayerProfileAvatarSelectionRootController controller) => controller.Display())
                .ContinueWith((bool avatarChanged) =>
                {
                    UnlockButtons();
                    if (avatarChanged)
                    {
                        // Cleared before LoadUserImage, so the reload goes through GetPicture
                        // without the cached picture.
                        user.ClearPictureCache();
                        LoadUserImage();
                    }
                })
                .StartAndCatch();
        }

        /// <summary>
        /// The popup is hidden before login starts. If login returns false, the HUD saved in Init
        /// comes back. The blur is only removed when a HiddenObjectController is loaded. A true
        /// result needs no work here.
        /// </summary>
        private void OnConnectButton()
        {
            AudioService.PlaySFX(AudioId.adv_button_generic);
            HideAndAwait()
                .ContinueWith(() => InjectionService.Inject<LoginWithFacebookCommand>(new LoginWithFacebookCommand("player_profile")).Execute())
                .ContinueWith((bool result) =>
                {
                    if (!result)
                    {
                        if (SceneLoader.GetLoadedController<HiddenObjectController>() != null)
                        {
                            BlurController.Unblur();
                        }
                        HudController.Display(previousHud);
                    }
                })
                .StartAndCatch();
        }

        private void OnChangeNameButton()
        {
            LockButtons();
            // The command gets the name button's RectTransform and the current name.
            InjectionService.Inject<ChangeJuneNameCommand>(new ChangeJuneNameCommand(SceneRoot.ChangeNameButton.GetComponent<RectTransform>(), user.GetName())).Execute()
                .ContinueWith((OptionalResult<string> result) =>
                {
                    UnlockButtons();
                    // With no value the label keeps its current text. A result holding "NewName"
                    // sets the label to "NewName", and that value is passed on as the chain's
                    // result.
                    var newName = result.HasValue ? result.Value : SceneRoot.JuneNameText.text;
                    SceneRoot.JuneNameText.text = newName;
                    return newName;
                })
                .StartAndCatch();
        }

        /// <summary>
        /// Only the four avatar and name edit buttons are locked. Close, report, visit and connect
        /// stay usable.
        /// </summary>
        private void LockButtons()
        {
            SceneRoot.ChangeAvatarButton.interactable = false;
            SceneRoot.ChangeAvatarContainerButton.interactable = false;
            SceneRoot.ChangeNameButton.interactable = false;
            SceneRoot.ChangeNameContainerButton.interactable = false;
        }

        private void UnlockButtons()
        {
            SceneRoot.ChangeAvatarButton.interactable = true;
            SceneRoot.ChangeAvatarContainerButton.interactable = true;
            SceneRoot.ChangeNameButton.interactable = true;
            SceneRoot.ChangeNameContainerButton.interactable = true;
        }

        /// <summary>
        /// Hides the popup, then loads the island of the shown user by their SbsUserId, with
        /// "player_profile" as the source.
        /// </summary>
        private void OnVisitButton()
        {

            HideAndAwait().
                ContinueWith(() => InjectionService.Inject<LoadFriendIslandCommand>(new LoadFriendIslandCommand(user.GetSbsUserId(), "player_profile")).Execute()).
                StartAndCatch();
        }

        /// <summary>
        /// Closing through the close action always restores the HUD saved in Init.
        /// </summary>
        protected override void OnCloseAction()
        {
            Hide(true);
        }

        /// <summary>
        /// The blur is always removed. With restoreHud false, the HUD is left as it is.
        /// </summary>
        public void Hide(bool restoreHud)
        {
            BlurController.Unblur();
            if (restoreHud)
            {
                HudController.Display(previousHud);
            }
            Hide();
        }

        private IEnumerator ApplyInitialLayouting()
        {
            return Empty()
                .ContinueWith(() =>
                {
                    // The canvas is invisible while the root is turned on, and for one frame after
                    // that. UpdatePlayerView then switches components and rebuilds the layout
                    // before alpha goes back to 1. This way the wrong set of components is never
                    // visible.
                    SceneRoot.RootCanvasGroup.alpha = 0;
                })
                .ContinueWith(() =>
                {
                    SceneRoot.gameObject.SetActive(true);
                })
                .ContinueWith(() => Yield(AwaitConstants.WaitForEndOfFrame))
                .ContinueWith(UpdatePlayerView)
                .ContinueWith(() =>
                {
                    SceneRoot.RootCanvasGroup.alpha = 1;
                });
        }

        private void TryToStartTutorial()
        {
            // Starts only for the local player and only while the tutorial state is NotSeen.
            if (TutorialStateService.GetPlayerProfileTutorialState() == PlayerProfileTutorialState.NotSeen && user is LocalSocialUser)
            {
                InjectionService.Inject<StartPlayerProfileTutorialCommand>(new StartPlayerProfileTutorialCommand()).Execute();
            }
        }

        private void OnReportUserAction()
        {
            //try to report user
            InjectionService.Inject<TryReportUserCommand>(new TryReportUserCommand(user)).Execute()
                .ContinueWith(UpdatePlayerView)
                .StartAndCatch();
        }

        private void OnUnReportUserAction()
        {
            // The view refreshes right after Execute returns, reading HasBeenReported at that
            // moment. Reporting, by contrast, waits for its command to finish first.
            InjectionService.Inject<UnReportRemoteUserCommand>(new UnReportRemoteUserCommand(user)).Execute();
            UpdatePlayerView();
        }

        private void InitText()
        {
            SceneRoot.TitleText.text = LocalisationService.GetText("profile.title");
            SceneRoot.ReportedText.text = LocalisationService.GetText("profile.blocked_stamp");
            SceneRoot.VisitButtonText.text = LocalisationService.GetText("profile.visit_button");
            SceneRoot.UnreportText.text = LocalisationService.GetText("profile.unblock_button");
            SceneRoot.FacebookButtonText.text = LocalisationService.GetText("profile.social_connect_button");
            SceneRoot.JuneNameText.text = user.GetName();
            SceneRoot.JuneLevelText.text = user.GetJuneLevel().ToString();
            // This count comes from the local player's state service, whatever user is shown.
            SceneRoot.ReportedCount.text = PlayerProfileStateService.GetReportLocalUserCount().ToString();
            InitFacebookName();
        }

        private void InitFacebookName()
        {
            // The Facebook icon tag goes before the name in both Facebook texts, or into the
            // no-connection text.
            var fbIconTag = TextMeshProConstants.Facebook.ToFormattedString("tint=\"1\"");

            var isRemote = user is FacebookUser;
            var isLocalAndLogged = user is LocalSocialUser && FacebookService.IsLoggedIn();
            // A FacebookUser shows its own full name, and a logged-in local user shows the name of
            // FacebookService.User. Any other case shows the localized no-connection text, with
            // the icon filling its "icon" field. The own and friends labels always get the same
            // text.
            if (isRemote)
            {
                var fbUser = (FacebookUser)user;
                SceneRoot.OwnFacebookNameText.text = $"{fbIconTag} {fbUser.GetFullFacebookName()}";
                SceneRoot.FriendsFacebookNameText.text = $"{fbIconTag} {fbUser.GetFullFacebookName()}";
            }
            else if (isLocalAndLogged)
            {
                var fbUser = FacebookService.User;
                SceneRoot.OwnFacebookNameText.text = $"{fbIconTag} {fbUser.GetFullFacebookName()}";
                SceneRoot.FriendsFacebookNameText.text = $"{fbIconTag} {fbUser.GetFullFacebookName()}";
            }
            else
            {
                SceneRoot.OwnFacebookNameText.text = LocalisationService.GetText("profile.no_social_connection", "icon", fbIconTag);
                SceneRoot.FriendsFacebookNameText.text = LocalisationService.GetText("profile.no_social_connection", "icon", fbIconTag);
            }
        }

        /// <summary>
        /// Load the picture of the user
        /// </summary>
        private void LoadUserImage()
        {
            // The spinner is turned off only in the success path below, and only if the scene root
            // still exists.
            SceneRoot.Spinner.SetActive(true);

            user.GetPicture().
                ContinueWith((SocialUserSprite userSprite) =>
                {
                    // The picture may arrive after the scene root is gone. The null check and the
                    // cancellation token tied to SceneRoot guard against that.
                    if (SceneRoot != null)
                    {
                        SceneRoot.Spinner.SetActive(false);
                        if (userSprite.Sprite != null)
                        {
                            // Small images go into FacebookImage and the avatar image is hidden.
                            // Other images fill AvatarImage over a background tinted with the
                            // user's avatar color. A null sprite changes nothing, so the scene's
                            // placeholder stays.
                            if (userSprite.ShouldUseSmallImage)
                            {
                                SceneRoot.AvatarImage.enabled = false;
                                SceneRoot.FacebookImage.enabled = true;
                                SceneRoot.FacebookImage.sprite = userSprite.Sprite;
                            }
                            else
                            {
                                SceneRoot.AvatarBackgroundImage.color = user.GetAvatarColor();
                                SceneRoot.AvatarImage.enabled = true;
                                SceneRoot.FacebookImage.enabled = false;
                                SceneRoot.AvatarImage.sprite = userSprite.Sprite;
                            }
                        }
                    }
                })
                .Catch((exception) =>
                {
                    // no need to handle, there is the placeholder image in the scene
                }
                )
                .Start(GameObjectCancelation.CreateCancelationToken(SceneRoot));
        }

        /// <summary>
        /// Updates the visibility of the certain UI elements
        /// </summary>
        private void UpdatePlayerView()
        {
            // update the profile based on the display mode
            if (user is LocalSocialUser)
            {
                // Both branches switch whole GameObjects on and off. That is why the canvas layout
                // is rebuilt at once afterwards, rather than on the next layout pass.
                UpdateLocalPlayerView();
            }
            else
            {
                UpdateRemotePlayerView();
            }

            // update the layout of the popup
            LayoutRebuilder.ForceRebuildLayoutImmediate(SceneRoot.Canvas.GetComponent<RectTransform>());
        }

        private void UpdateRemotePlayerView()
        {
            // Own-profile parts are hidden before other-profile parts are shown.
            foreach (var item in SceneRoot.OwnProfileComponents)
            {
                item.SetActive(false);
            }

            foreach (var item in SceneRoot.OtherProfileComponents)
            {
                item.SetActive(true);
            }

            {
                var isReported = user.HasBeenReported();
                // Visit appears only when total stars reach the threshold, the user is not
                // reported, and the user is not the friend stored in VisitFriendsStateService. For
                // example, with a threshold of 30 and 25 stars the button stays hidden.
                var isVisitFriendsVisible = SceneStateService.TotalStars >= ConstantsConfigService.TutorialConstantsConfig.VisitFriendsStarsThreshold;

                // A reported user shows the reported stamp and the unreport button instead of the
                // info block and the report button.
                SceneRoot.InfoContainer.SetActive(!isReported);
                SceneRoot.ReportedContainer.SetActive(isReported);
                SceneRoot.ReportButton.gameObject.SetActive(!isReported);
                SceneRoot.UnReportButton.gameObject.SetActive(isReported);
                SceneRoot.VisitButton.gameObject.SetActive(isVisitFriendsVisible && !isReported && user.GetSbsUserId() != VisitFriendsStateService.FriendSbsId);
                SceneRoot.JuneNameText.text = user.GetName();
                // These container buttons are disabled as components. This is separate from the
                // interactable flag that LockButtons and UnlockButtons change.
                SceneRoot.ChangeAvatarContainerButton.enabled = false;
                SceneRoot.ChangeNameContainerButton.enabled = false;
                SceneRoot.DebugContainer.SetActive(false);
            }
        }

        private void UpdateLocalPlayerView()
        {
            foreach (var item in SceneRoot.OwnProfileComponents)
            {
                item.SetActive(true);
            }

            foreach (var item in SceneRoot.OtherProfileComponents)
            {
                item.SetActive(false);
            }

            // The debug container is shown only in the CI app environment.
            SceneRoot.DebugContainer.SetActive(AppEnvironment.GetCurrent() == AppEnvironment.CI);
            // The connect button is shown only while Facebook is not connected.
            SceneRoot.FacebookButton.gameObject.SetActive(!SocialFriendsService.IsFacebookConnected());
            SceneRoot.JuneNameText.text = user.GetName();

            // Turned back on here because the remote view turns these containers off.
            SceneRoot.ChangeAvatarContainerButton.enabled = true;
            SceneRoot.ChangeNameContainerButton.enabled = true;
        }
    }
}
