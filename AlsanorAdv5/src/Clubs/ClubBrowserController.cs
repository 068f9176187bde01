/*
 * Popup for browsing clubs. Init runs the base setup and creates the club list view once. It hides
 * the create button, wires the listeners, and enables the create button by chapter progress before
 * it displays the popup. Display hides the HUD and starts a background load: first the player's
 * club is fetched and its header and button are set up. Then the clubs for the browser are loaded
 * using that result, and the list view is filled. Close shows the HUD again, disposes the load and
 * hides the popup.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubBrowserController : PopupSceneController<ClubBrowserController, ClubBrowserRoot>
    {
        ClubAvatarViewController clubAvatarViewController;
        ClubListViewController clubListViewController;

        /// <summary>
        /// Handle to the background club load, kept so Close can dispose it.
        /// </summary>
        Future<object> loadClubsFuture;
        /// <summary>
        /// Set by InitPlayersClub, then read by the club load and by the player's club button
        /// listener.
        /// </summary>
        OptionalResult<ClubDetail> playersClubDetails;
        
        [Inject]
        public ClubsService ClubsService { private get; set; } 
        
        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public ClubConfigService ClubConfigService { private get; set; }

        public override IEnumerator Init()
        {
            return base.Init().ContinueWith(() => InitControllers())
                .ContinueWith(() => AddListeners())
                .ContinueWith(() => InitButtons())
                .ContinueWith(() => Display());         
        }        

        public IEnumerator Display()
        {
            HudController.Hide(false);
            // The load is started, not awaited, so base.Display runs at once and the list fills in
            // later.
            loadClubsFuture= CoroutinesExtension.StartAndCatch(ClubsService.GetPlayersClub().ContinueWith(optionalClub =>
            {
                InitPlayersClub(optionalClub);
            }).ContinueWith(() => {
                // Uses the player's club stored one step earlier, so this step must follow
                // InitPlayersClub.
                return InjectionService.Inject(new LoadClubsForBrowserCommand(playersClubDetails)).Execute();
            }).ContinueWith(clubs =>
            {
                clubListViewController.UpdateData(clubs);
            }));
            
            return base.Display(null);
        }

        public void Close()
        {
            HudController.Display();
            loadClubsFuture.SafeDispose();
            Hide();
        }

        protected override void AddListeners()
        {
            SceneRoot.CreateClubButton.onClick.AddListener(OnCreateClubButton);
            AddListeners(SceneRoot.CloseButton);
        }
        
        protected override void OnCloseAction()
        {
            Close();
        }
        
        void InitControllers()
        {
            InitClubListController();
            // The create button is hidden until the player's club is known; InitPlayersClub shows
            // it only when the player has no club.
            SetCreateClubActive(false);
        }
        
        void InitButtons()
        {
            // The button is interactable only when the latest chapter is at least the requirement:
            // with a requirement of 5, chapter 4 leaves it disabled and chapter 5 enables it.
            SceneRoot.CreateClubButton.interactable = SceneStateService.GetLatestChapterNumber() >= ClubConfigService.GetClubCreationChapterUnlockRequirement();
        }

        void InitClubListController()
        {
            // The null check means the list controller is created and InitOnce is called only on
            // the first Init.
            if (clubListViewController == null)
            {
                clubListViewController = InjectionService.Inject(new ClubListViewController());
                clubListViewController.InitOnce(SceneRoot.ClubListView);
            }
        }

        void InitPlayersClub(OptionalResult<ClubDetail> optionalClub)
        {
            playersClubDetails = optionalClub;
            InitPlayersClubOverview();
            SetCreateClubActive(!playersClubDetails.HasValue);
            InitPlayersClubButton();
        }

        void InitPlayersClubOverview()
        {
            SceneRoot.PlayersClubHeaderContainer.SetActive(playersClubDetails.HasValue);
            if (playersClubDetails.HasValue)
            {
                // A new avatar controller is injected each time the player's club header is shown.
                clubAvatarViewController = InjectionService.Inject(new ClubAvatarViewController(SceneRoot.PlayersClubAvatarView));
                clubAvatarViewController.Init(playersClubDetails.Value.AvatarId);
                SceneRoot.PlayersClubNameText.text = playersClubDetails.Value.Name;
            }
        }

        void InitPlayersClubButton()
        {
            // Old listeners are removed first, so repeated Display calls don't stack click
            // handlers.
            SceneRoot.PlayersClubButton.RemoveAllButtonListeners();
            if (playersClubDetails.HasValue)
            {
                SceneRoot.PlayersClubButton.onClick.AddListener(() => { 
                    CoroutinesExtension.StartAndCatch(InjectionService.Inject(new OpenClubProfileCommand(playersClubDetails.Value.Id)).Execute()); });
            }
        }

        void OnCreateClubButton()
        {
            var clubCreationData = DefaultClubCreationData();
            // Loads the club creation info popup and passes the random defaults to its
            // controller's Init.
            CoroutinesExtension.StartAndCatch(PopupLoader.Load<ClubCreationInfoRoot, ClubCreationInfoController>(true, (controller) => controller.Init(clubCreationData)));
        }

        ClubCreationData DefaultClubCreationData()
        {
            // Integer Random.Range excludes its upper bound, so the color is 1–9, the frame 1–3
            // and the logo 1–4.
            var clubAvatarId = new ClubAvatarId{ ColorId= UnityEngine.Random.Range(1,10), FrameId = UnityEngine.Random.Range(1,4), LogoId = UnityEngine.Random.Range(1,5)};
            // A new club defaults to open status, the current UI language's ISO code and a meeting
            // time of 20.
            return new ClubCreationData {Status = Alsanor.Clubs.ClubStatus.Open, Metadata = { AvatarId = clubAvatarId, Language = LocalisationService.CurrentLanguage.ToIsoCode(), MeetingTime = 20 } };
        }

        void SetCreateClubActive(bool isActive)
        {
            SceneRoot.CreateClubButton.gameObject.SetActive(isActive);
        }
    }
}
