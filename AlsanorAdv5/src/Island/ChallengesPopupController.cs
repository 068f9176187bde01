/*
 * Drives the challenges popup. It prepares the chase prize bar, one task slot per difficulty and
 * the event token drawer, then shows the popup and wires its close button. Setup is a chain of
 * coroutines: InternalInit fills texts, waits for the base scene init and builds and registers the
 * sub-controllers, then Display and AddListeners follow. Reward commands call back into it to lock
 * or unlock slots, hide slot rewards and open or close the drawer while rewards fly. Hide and
 * Close both tear down through Dispose, which undoes the stack listener registration made during
 * init, and both return the HUD to the island group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island.Components;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class ChallengesPopupController : PopupSceneController<ChallengesPopupController, ChallengesPopupRoot>,
        IPopupStackListener
    {
        [Inject]
        public ChallengesConfigService ChallengesConfigService { private get; set; }

        [Inject]
        public ChallengesStateService ChallengesStateService { private get; set; }

        [Inject]
        public IBackButtonService BackButtonService { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public BlurController BlurController { private get; set; }

        /// <summary>
        /// Holds one slot controller per difficulty id from the config, each bound to
        /// TaskSlotViews[(int)difficulty]. The dictionary is built only on the first init and is
        /// kept after that, so a later init only calls Init on the existing controllers again.
        /// </summary>
        private Dictionary<ChallengeTaskDifficulty, ChallengeTaskSlotController> slotControllers;
        /// <summary>
        /// Created on every init and registered with the HUD view service under ChallengePip
        /// together with the chase prize view.
        /// </summary>
        private ChasePrizeController chasePrizeController;
        private EventTokenDrawerController drawerController;

        /// <summary>
        /// The chase prize progress is set only after InternalInit, because chasePrizeController is
        /// created there. The popup is then displayed from origin, and the listeners are added
        /// last.
        /// </summary>
        public IEnumerator Init(RectTransform origin)
        {
            return InternalInit().ContinueWith(() =>
            {
                UpdateChasePrizeProgress();
            }).ContinueWith(() => { return Display(origin); }).ContinueWith(AddListeners);
        }

        /// <summary>
        /// Runs the same chain as Init, but skips the chase prize progress update and passes no
        /// origin to Display.
        /// </summary>
        public IEnumerator InitForTutorial()
        {
            return InternalInit().ContinueWith(() => { return Display(null); }).ContinueWith(AddListeners);
        }

        /// <summary>
        /// The cheat view is hidden and the stack listener is registered before the base init.
        /// Everything that needs the loaded scene runs in the continuation. The slot controllers
        /// must exist before UpdateAllViews, which iterates them. The "open" tracking event fires
        /// once per init.
        /// </summary>
        private IEnumerator InternalInit()
        {
            SceneRoot.ChallengesCheatView.gameObject.SetActive(false);
            PopupLoader.RegisterStackListener(this);
            InitLocalisation();
            return base.Init().ContinueWith(() =>
            {
                HudController.Display(HudGroupType.Challenges);
                InitChasePrizeController();
                InitSlotControllers();
                InitChestDrawerController();
                SceneRoot.gameObject.SetActive(true);
                UpdateAllViews();
                ChallengesStateService.TrackChallenge("open");
            });
        }

        private void InitLocalisation()
        {
            SceneRoot.TitleTxt.text = LocalisationService.GetText("challenges.header.title");
            // Fills the weekday placeholder with the localised weekday of DateTime.Now, which is
            // local time.
            SceneRoot.SubtitleDateTxt.text = LocalisationService.GetText("challenges.date", 
                "weekday", LocalisationService.GetLocalisedWeekday(DateTime.Now));
            
            SceneRoot.ChasePrizeView.RewardTitle.text = ChallengesStateService.RewardController.GetTitleText();
            SceneRoot.ChasePrizeView.RewardAmountText.text = ChallengesStateService.RewardController.Amount.ToString();
            // The reward amount text is filled in but left hidden.
            SceneRoot.ChasePrizeView.RewardAmountText.gameObject.SetActive(false);
            SceneRoot.ChasePrizeView.ProgressBarDescription.text = LocalisationService.GetText("challenges.header.subtitle");
        }

        private void InitChasePrizeController()
        {
            chasePrizeController = InjectionService.Inject(new ChasePrizeController());
            HudViewControllerService.RegisterController(ResourceType.ChallengePip, chasePrizeController, 
                SceneRoot.ChasePrizeView, HudGroupType.Island);
        }

        private void InitChestDrawerController()
        {
            drawerController = InjectionService.Inject(new EventTokenDrawerController());
            drawerController.Init(SceneRoot.DrawerView);
            HudViewControllerService.RegisterController(ResourceType.EventToken, drawerController,
                SceneRoot.DrawerView, HudGroupType.Island);
        }

        private void InitSlotControllers()
        {
            // A second init skips creation and reuses the stored controllers, while Init still
            // runs on all of them every time.
            if (slotControllers == null)
            {
                slotControllers = new Dictionary<ChallengeTaskDifficulty, ChallengeTaskSlotController>();
                var taskDifficulties = ChallengesConfigService.GetDifficultyIds();

                foreach (var taskDifficulty in taskDifficulties)
                {
                    // Throws if the root has no view for this difficulty, so a config difficulty
                    // without a matching view stops the whole init.
                    var taskSlotView = GetTaskSlotView(taskDifficulty);

                    var slotController = InjectionService.Inject(new ChallengeTaskSlotController(taskSlotView));
                    slotControllers[taskDifficulty] = slotController;
                }
            }

            foreach (var controller in slotControllers)
            {
                controller.Value.Init();
            }
        }

        /// <summary>
        /// Disposes before returning the HUD to the island group, so the slot controllers, the
        /// stack listener and the back button are released before the base hide runs.
        /// </summary>
        protected override void Hide()
        {
            Dispose();
            HudController.Display(HudGroupType.Island);
            base.Hide();
        }

        public void UpdateSlotView(ChallengeTaskDifficulty difficulty)
        {
            // Refreshes only the slot for this difficulty, through the ForValue dictionary helper.
            slotControllers.ForValue(difficulty, controller =>
            {
                controller.UpdateView();
            });
        }

        public void UpdateAllViews()
        {
            // The slot refresh runs inside the Save callback. slotControllers must already be
            // built, or this throws.
            GameStateService.Save(() =>
            {
                foreach (var slotController in slotControllers.Values)
                {
                    slotController.UpdateView();
                }
            });
        }

        public void SetSlotsInteractable(bool value)
        {
            // Reward commands may call this before the slots exist, and in that case it does
            // nothing.
            if (slotControllers == null)
            {
                return;
            }

            foreach (var slotController in slotControllers.Values)
            {
                slotController.SetInteractable(value);
            }
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
        }

        protected override void OnCloseAction()
        {
            // Refreshes the island challenges button before hiding, so that the button reflects
            // progress made in the popup.
            InjectionService.Inject(new UpdateChallengesIslandUICommand()).Execute();
            Hide();
        }

        private ChallengeTaskSlotView GetTaskSlotView(ChallengeTaskDifficulty difficulty)
        {
            // The difficulty value is used directly as the array index. For example, difficulty 2
            // needs TaskSlotViews of length 3 or more with a non-null element 2. A too-short array
            // and a null entry both end in the same exception.
            var slotView = SceneRoot.TaskSlotViews.Length > (int) difficulty
                ? SceneRoot.TaskSlotViews[(int) difficulty]
                : null;

            if (slotView == null)
            {
                throw new ArgumentOutOfRangeException($"Slot view for difficulty {difficulty} not found");
            }
            
            return slotView;
        }

        /// <summary>
        /// Unlike Hide, this makes the slots interactable again. The returned coroutine first waits
        /// for the island HUD to display and then for the hide to finish.
        /// </summary>
        public IEnumerator Close()
        {
            Dispose();
            SetSlotsInteractable(true);
            return HudController.Display(HudGroupType.Island).ContinueWith(() =>
            {
                return HideAndAwait();
            });
        }

        public override void Dispose()
        {
            // Undoes the registration from InternalInit. The null check lets Dispose run even when
            // init never built the slots.
            PopupLoader.UnregisterStackListener(this);
            if (slotControllers != null)
            {
                foreach (var controller in slotControllers.Values)
                {
                    controller.SafeDispose();
                }
            }

            BackButtonService.Enable(false);

            base.Dispose();
        }

        public void UpdateChasePrizeProgress(bool isAnimated = false)
        {
            // Needs the chasePrizeController created in InternalInit, so a call before init
            // throws.
            chasePrizeController.UpdateResource(isAnimated);
        }

        public IEnumerator HideCurrencyReward(ChallengeTaskDifficulty taskDifficulty)
        {
            // Indexes the dictionary directly, so an unknown difficulty throws. This method and
            // the other two Hide methods each return the slot's hide coroutine (visible false,
            // second flag true) for the reward claim chain to wait on.
            return slotControllers[taskDifficulty].SetCurrencyRewardVisible(false, true);
        }

        public IEnumerator HidePipReward(ChallengeTaskDifficulty taskDifficulty)
        {
            return slotControllers[taskDifficulty].SetPipRewardVisible(false, true);
        }

        public IEnumerator HideEventTokenReward(ChallengeTaskDifficulty taskDifficulty)
        {
            return slotControllers[taskDifficulty].SetTokenRewardVisible(false, true);
        }

        public void OpenEventTokenDrawer()
        {
            drawerController.Open();
        }

        public void CloseEventTokenDrawer()
        {
            drawerController.Close();
        }
        
        public void OnStackChanged(Type topEntryType)
        {
            // Blurs the isometry camera only when this popup is the top entry of the popup stack,
            // for example after a popup opened over it has closed.
            if (topEntryType == GetType())
            {
                BlurController.Blur(BlurCamera.Isometry, topEntryType, null);
            }
        }
    }
}
