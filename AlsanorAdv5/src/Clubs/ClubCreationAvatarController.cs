/*
 * Runs the avatar step of club creation. Three scroll lists let the player pick a colour, a frame
 * and a logo, and each pick writes a one-based id into the shared creation data and redraws a
 * preview. Init stores the data and sets the texts, then chains base initialisation, preview
 * setup, list building, display and listener registration in that order. The list controllers are
 * built once and reused: Close and the back button disable them, and Dispose releases them. Back
 * opens the essentials popup and Next opens the details popup, and both receive the same creation
 * data object.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using System.Collections;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationAvatarController : PopupSceneController<ClubCreationAvatarController, ClubCreationAvatarRoot>
    {
        /// <summary>
        /// Creation data shared with the other creation popups; the same object is handed on to the
        /// essentials and details screens, so the avatar ids written here travel with it.
        /// </summary>
        private ClubCreationData clubCreationData;

        #region Views & Controllers

        private ClubAvatarViewController avatarController;
        private ClubAvatarSelectionListController colorListController;
        private ClubAvatarSelectionListController frameListController;
        private ClubAvatarSelectionListController logoListController;
        #endregion

        #region Injects
        [Inject]
        public ClubDetailsService ClubDetailsService { private get; set; }
        #endregion

        #region Coroutines

        /// <summary>
        /// The texts are set before base.Init runs. The other steps are continuations, so the lists
        /// are only built after InitAvatar has created avatarController, which every selection
        /// callback uses.
        /// </summary>
        public IEnumerator Init(ClubCreationData creationData)
        {
            clubCreationData = creationData;
            InitText();

            return base.Init()
                .ContinueWith(() => InitAvatar())
                .ContinueWith(() => InitScrollRects())
                .ContinueWith(() => Display())
                .ContinueWith(() => AddListeners());
        }

        #endregion

        #region Public API

        public override void Dispose()
        {
            colorListController.SafeDispose();
            frameListController.SafeDispose();
            logoListController.SafeDispose();
            base.Dispose();
        }

        public void Close()
        {
            // The lists are disabled here rather than disposed; disposal happens only in Dispose.
            colorListController.Disable();
            frameListController.Disable();
            logoListController.Disable();
            Hide();
        }
        #endregion

        #region CloseScreen
        public override void OnBackButton()
        {
            colorListController.Disable();
            frameListController.Disable();
            logoListController.Disable();
            Hide();
            // Going back hides this popup and loads the essentials popup with the same creation
            // data, so the picks made here are kept.
            PopupLoader.Load<ClubCreationEssentialsRoot, ClubCreationEssentialsController>(destroyOnHide: true, initMethod: controller => controller.Init(clubCreationData)).StartAndCatch();
        }

        #endregion

        protected override void AddListeners()
        {
            SceneRoot.BackButton.onClick.AddListener(OnBackButton);
            SceneRoot.NextButton.onClick.AddListener(OnNextButton);
            AddListeners(SceneRoot.CloseButton);
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.BackButton.onClick.RemoveListener(OnBackButton);
            SceneRoot.NextButton.onClick.RemoveListener(OnNextButton);
            base.RemoveListeners();
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        #region Init Views & Controllers

        private void InitText()
        {
            SceneRoot.Title.text = LocalisationService.GetText("clubs.creation3_header");
            SceneRoot.Description.text = LocalisationService.GetText("clubs.creation3_subheader");
            SceneRoot.BackButton.text = LocalisationService.GetText("clubs.creation_btn_previous");
            SceneRoot.NextButton.text = LocalisationService.GetText("clubs.creation_btn_next");
        }

        private void InitAvatar()
        {
            avatarController = InjectionService.Inject(new ClubAvatarViewController(SceneRoot.Avatar));
            UpdateAvatarPreview();
        }

        private void InitScrollRects()
        {
            // The root is switched on only while the three lists are built and centred, and
            // switched off again before Display runs.
            SceneRoot.gameObject.SetActive(true);

            InitColors();
            InitFrames();
            InitLogos();

            SceneRoot.gameObject.SetActive(false);
        }

        private void InitColors()
        {
            // The controller, the clearing of its scroll content and its selection handler are set
            // up only on the first call, so the handler is never subscribed twice.
            if (colorListController == null)
            {
                SceneRoot.ColorScrollRect.content.RemoveChildren();

                colorListController = InjectionService.Inject(new ClubAvatarSelectionListController());
                colorListController.InitOnce(SceneRoot.ColorScrollRect, SceneRoot.ClubAvatarSelectionViewTemplate);
                colorListController.SelectionChanging += UpdateAvatarColorId;
            }

            colorListController.Enable();

            var listData = new System.Collections.Generic.List<ClubAvatarSelectionData>();
            // Colour ids run from 1 to 15, which gives list indices 0 to 14. Frame and logo ids
            // stay 0 and only assets.Color is read.
            for (int i = 1; i <= 15; i++)
            {
                ClubAvatarAssets assets = ClubDetailsService.GetAvatarAssets(new ClubAvatarId { ColorId = i, FrameId = 0, LogoId = 0 });
                listData.Add(new ClubAvatarSelectionData
                {
                    Color = OptionalResult.Create<UnityEngine.Color>(assets.Color)
                });
            }

            // Ids are one-based and list indices zero-based, so ColorId 3 centres cell 2. An id of
            // 0 gives -1, which is passed to CenterCell as it is.
            int currentSelectionIndex = clubCreationData.Metadata.AvatarId.ColorId - 1;

            colorListController.UpdateData(listData);
            colorListController.CenterCell(currentSelectionIndex);
        }

        private void InitFrames()
        {
            if (frameListController == null)
            {
                SceneRoot.FrameScrollRect.content.RemoveChildren();

                frameListController = InjectionService.Inject(new ClubAvatarSelectionListController());
                frameListController.InitOnce(SceneRoot.FrameScrollRect, SceneRoot.ClubAvatarSelectionViewTemplate);
                frameListController.SelectionChanging += UpdateAvatarFrameId;
            }

            frameListController.Enable();

            var listData = new System.Collections.Generic.List<ClubAvatarSelectionData>();
            // There are four frames with ids 1 to 4, and each cell carries both the frame sprite
            // and its mask.
            for (int i = 1; i <= 4; i++)
            {
                ClubAvatarAssets assets = ClubDetailsService.GetAvatarAssets(new ClubAvatarId { ColorId = 0, FrameId = i, LogoId = 0 });
                listData.Add(new ClubAvatarSelectionData
                {
                    Frame = OptionalResult.Create<UnityEngine.Sprite>(assets.Frame),
                    FrameMask = OptionalResult.Create<UnityEngine.Sprite>(assets.FrameMask)
                });
            }

            // Same mapping as for colours: FrameId 4 centres cell 3.
            int currentSelectionIndex = clubCreationData.Metadata.AvatarId.FrameId - 1;

            frameListController.UpdateData(listData);
            frameListController.CenterCell(currentSelectionIndex);
        }

        private void InitLogos()
        {
            if (logoListController == null)
            {
                SceneRoot.LogoScrollRect.content.RemoveChildren();

                logoListController = InjectionService.Inject(new ClubAvatarSelectionListController());
                logoListController.InitOnce(SceneRoot.LogoScrollRect, SceneRoot.ClubAvatarSelectionViewTemplate);
                logoListController.SelectionChanging += UpdateAvatarLogoId;
            }

            logoListController.Enable();

            var listData = new System.Collections.Generic.List<ClubAvatarSelectionData>();
            // There are five logos with ids 1 to 5, shown as list indices 0 to 4.
            for (int i = 1; i <= 5; i++)
            {
                ClubAvatarAssets assets = ClubDetailsService.GetAvatarAssets(new ClubAvatarId { ColorId = 0, FrameId = 0, LogoId = i });
                listData.Add(new ClubAvatarSelectionData
                {
                    Logo = OptionalResult.Create<UnityEngine.Sprite>(assets.Logo)
                });
            }

            int currentSelectionIndex = clubCreationData.Metadata.AvatarId.LogoId - 1;

            logoListController.UpdateData(listData);
            logoListController.CenterCell(currentSelectionIndex);
        }

        #endregion

        #region Events

        private void OnNextButton()
        {
            // Next hides this popup and opens the details step with the same creation data.
            Hide();
            PopupLoader.Load<ClubCreationDetailsRoot, ClubCreationDetailsController>(destroyOnHide: true, initMethod: controller => controller.Init(clubCreationData)).StartAndCatch();
        }

        /// <summary>
        /// The list index maps back to an id by adding one, so selecting cell 0 stores ColorId 1.
        /// The frame and logo handlers below follow the same rule.
        /// </summary>
        private void UpdateAvatarColorId(int index)
        {
            clubCreationData.Metadata.AvatarId.ColorId = index + 1;
            UpdateAvatarPreview();
        }

        private void UpdateAvatarFrameId(int index)
        {
            clubCreationData.Metadata.AvatarId.FrameId = index + 1;
            UpdateAvatarPreview();
        }

        private void UpdateAvatarLogoId(int index)
        {
            clubCreationData.Metadata.AvatarId.LogoId = index + 1;
            UpdateAvatarPreview();
        }

        /// <summary>
        /// Re-initialises the one preview controller with the whole avatar id, so colour, frame and
        /// logo are redrawn together after any single change.
        /// </summary>
        private void UpdateAvatarPreview()
        {
            avatarController.Init(clubCreationData.Metadata.AvatarId);
        }

        #endregion
    }
}
