namespace Alsanor.Adv5.SceneBrowser
{
    using System.Collections;
    using System.Collections.Generic;
    using Core;
    using Journal;
    using OutOfEnergy;
    using Services;
    using TMPro;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using Alsanor.Coroutines;

    /// <summary>
    /// The scene browser: the cards of one chapter's scenes, with the energy a scene costs, the
    /// chapter strip of the chapter's volume, the boost buttons, the chapter's journal and the way to
    /// the volume browser.
    /// A tap on an unlocked card spends that energy and plays the scene.
    /// </summary>
    public class SceneBrowserController : PopupSceneController<SceneBrowserController, SceneBrowserRoot>
    {
        private static readonly NLog.Log Log = NLog.Log.Logger<SceneBrowserController>();

        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public EnergyStateService EnergyStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private readonly List<SceneCardController> cardControllers = new List<SceneCardController>();
        private readonly List<SceneCard> cards = new List<SceneCard>();
        private readonly List<ChapterViewController> chapterControllers = new List<ChapterViewController>();
        private SceneBrowserBackgroundController backgroundController;
        private StarBoostButtonController starBoostButtonController;
        private EnergyDiscountButtonController energyDiscountButtonController;
        private VolumeBrowserButtonController volumeBrowserButtonController;

        /// <summary>
        /// The chapter whose scenes the cards show.
        /// </summary>
        public int ChapterNumber { get; private set; }

        /// <summary>
        /// Opens on the chapter (the latest one when chapterNumber is 0) and ends once shown.
        /// </summary>
        public IEnumerator Init(RectTransform origin, int chapterNumber)
        {
            return base.Init()
                .ContinueWith(() =>
                {
                    backgroundController = new SceneBrowserBackgroundController(SceneRoot.SceneBrowserBackgroundView);
                    cards.AddRange(SceneRoot.Cards.Cards);
                    AddListeners(SceneRoot.CloseButton);
                    SceneRoot.ChapterSelectionView.PreviousButton.onClick.AddListener(OnPreviousChapter);
                    SceneRoot.ChapterSelectionView.NextButton.onClick.AddListener(OnNextChapter);
                    SceneRoot.Cards.JournalCard.Button.onClick.AddListener(OpenJournal);
                    InitBoostButtons();
                    volumeBrowserButtonController = InjectionService.Inject(
                        new VolumeBrowserButtonController(SceneRoot.VolumeBrowserButtonView, () => ShowVolumeBrowserAsync().StartAndCatch()));
                    volumeBrowserButtonController.Init();
                    DisplayChapter(chapterNumber > 0 ? chapterNumber : SceneStateService.GetLatestChapterNumber());
                })
                .ContinueWith(() => Display(origin));
        }

        /// <summary>
        /// Shows the chapter's cards; a new volume's first chapter scrolls in from its start. An
        /// open volume browser is hidden first.
        /// </summary>
        public IEnumerator DisplayVolumeAndChapter(int chapterNumber, bool isNewVolume)
        {
            return HideVolumeBrowserAsync().ContinueWith(() =>
            {
                DisplayChapter(chapterNumber);
                if (isNewVolume)
                {
                    SceneRoot.ScrollRect.horizontalNormalizedPosition = 0f;
                }
            });
        }

        /// <summary>
        /// Opens the volume browser over the scene browser on the active volume; ends once it is
        /// shown.
        /// </summary>
        public IEnumerator ShowVolumeBrowserAsync()
        {
            return SceneLoader.Load<VolumeBrowserController>(typeof(VolumeBrowserRoot), LoadSceneMode.Additive, true, true)
                .ContinueWith(controller => controller.Init(SceneStateService.GetActiveVolume()));
        }

        /// <summary>
        /// Closes the volume browser (its books fold away first) and shows its button again.
        /// </summary>
        public IEnumerator HideVolumeBrowserAsync()
        {
            var volumeBrowser = SceneLoader.GetLoadedController<VolumeBrowserController>();
            if (volumeBrowser == null)
            {
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            return volumeBrowser.Hide().ContinueWith(() =>
            {
                volumeBrowser.EndHide();
                volumeBrowserButtonController.Display();
            });
        }

        public void Close()
        {
            Hide();
        }

        /// <summary>
        /// Hides the cards and the chapter strip while a blur of the browser is taken, and shows
        /// them again after.
        /// </summary>
        public void ToggleElementsForBlur(bool visible)
        {
            SceneRoot.Cards.gameObject.SetActive(visible);
            SceneRoot.ChapterSelectionView.gameObject.SetActive(visible);
            SceneRoot.EnergyCostView.gameObject.SetActive(visible);
        }

        /// <summary>
        /// The boost buttons; an activated boost changes what the cards show (the discounted
        /// energy, the boosted stars), so the cards are set up again.
        /// </summary>
        private void InitBoostButtons()
        {
            starBoostButtonController = InjectionService.Inject(new StarBoostButtonController(SceneRoot.StarBoostButtonView));
            starBoostButtonController.FeatureActivatedAction = RefreshCards;
            starBoostButtonController.Init();
            energyDiscountButtonController = InjectionService.Inject(new EnergyDiscountButtonController(SceneRoot.EnergyDiscountView));
            energyDiscountButtonController.FeatureActivatedAction = RefreshCards;
            energyDiscountButtonController.Init();
        }

        /// <summary>
        /// The journal of the shown chapter opens over the browser, growing from its card.
        /// </summary>
        private void OpenJournal()
        {
            PopupLoader.Load<JournalPopupRoot, JournalPopupController>(true,
                    controller => controller.Init(ChapterNumber, SceneRoot.Cards.JournalCard.transform as RectTransform))
                .StartAndCatch();
        }

        private void RefreshCards()
        {
            DisplayChapter(ChapterNumber);
        }

        private void OnPreviousChapter()
        {
            if (ChapterNumber > 1)
            {
                DisplayChapter(ChapterNumber - 1);
            }
        }

        private void OnNextChapter()
        {
            if (ChapterNumber < SceneStateService.GetLatestChapterNumber())
            {
                DisplayChapter(ChapterNumber + 1);
            }
        }

        private void DisplayChapter(int chapterNumber)
        {
            ChapterNumber = chapterNumber;
            DisposeCards();
            var configs = SceneConfigService.GetConfigsInChapter(chapterNumber);
            for (var i = 0; i < configs.Count; i++)
            {
                var config = configs[i];
                var controller = config.IsAdventureScene() ? new AdventureSceneCardController() : new SceneCardController();
                InjectionService.Inject(controller);
                controller.Init(GetCard(i, config), SceneRoot.Cards.leftCardPosition, SceneRoot.Cards.rightCardPosition, OnSceneSelected);
                controller.Setup(config);
                cardControllers.Add(controller);
            }

            for (var i = configs.Count; i < cards.Count; i++)
            {
                cards[i].gameObject.SetActive(false);
            }

            DisplayChapterStrip();
            SceneRoot.EnergyCostView.CostText.text = EnergyStateService.GetEnergyPerScene().ToString();
            backgroundController.SetPosition(0f, 0f);
        }

        /// <summary>
        /// The chapter strip shows the chapters of the shown chapter's volume: the ones reached
        /// are active, the later ones locked.
        /// </summary>
        private void DisplayChapterStrip()
        {
            var strip = SceneRoot.ChapterSelectionView;
            var latest = SceneStateService.GetLatestChapterNumber();
            var firstInVolume = ChapterNumber - ChapterNumber.TotalChapterNumberToVolumeRelative() + 1;
            strip.PreviousButton.interactable = ChapterNumber > 1;
            strip.NextButton.interactable = ChapterNumber < latest;
            for (var i = 0; i < strip.Chapters.Length; i++)
            {
                if (chapterControllers.Count <= i)
                {
                    chapterControllers.Add(new ChapterViewController(strip.Chapters[i], strip.ProgressColor));
                }

                var controller = chapterControllers[i];
                var chapter = firstInVolume + i;
                controller.SetChapter(chapter);
                controller.SetListener(DisplayChapter);
                if (chapter <= latest)
                {
                    controller.ShowChapterActive();
                }
                else
                {
                    controller.ShowChapterLocked();
                }
            }
        }

        /// <summary>
        /// The card at index for the scene's kind; the list's cards are used first, and a card the
        /// list lacks is made in it.
        /// </summary>
        private SceneCard GetCard(int index, SceneConfig config)
        {
            var adventure = config.IsAdventureScene();
            if (index < cards.Count && (cards[index] is AdventureSceneCard) == adventure)
            {
                return cards[index];
            }

            var card = adventure ? (SceneCard)NewCardObject<AdventureSceneCard>(config) : NewCardObject<HOSceneCard>(config);
            card.Title = NewChild<TextMeshProUGUI>(card, "Title");
            card.Button = NewChild<Button>(card, "Play_" + config.SceneId);
            card.Button.image = card.Button.gameObject.AddComponent<Image>();
            card.ButtonText = NewChild<TextMeshProUGUI>(card.Button, "ButtonText");
            card.LockedText = NewChild<TextMeshProUGUI>(card, "LockedText");
            card.Animator = card.gameObject.AddComponent<Animator>();
            if (card is HOSceneCard hiddenObjectCard)
            {
                hiddenObjectCard.SceneNumber = NewChild<TextMeshProUGUI>(card, "SceneNumber");
                hiddenObjectCard.StarBar = NewChild<SceneBrowserStarBarView>(card, "StarBar");
                hiddenObjectCard.StarBar.StarViews = new SceneBrowserStarView[0];
                hiddenObjectCard.Clues = new SceneBrowserClueView[0];
            }
            else
            {
                var adventureCard = (AdventureSceneCard)card;
                adventureCard.Header = NewChild<TextMeshProUGUI>(card, "Header");
                adventureCard.CompletedText = NewChild<TextMeshProUGUI>(card, "CompletedText");
                adventureCard.ScenePreview = NewChild<ColorFxImage>(card, "ScenePreview");
            }

            if (index < cards.Count)
            {
                cards[index].gameObject.SetActive(false);
                cards[index] = card;
            }
            else
            {
                cards.Add(card);
            }

            return card;
        }

        private T NewCardObject<T>(SceneConfig config) where T : SceneCard
        {
            var go = new GameObject("SceneCard_" + config.SceneId, typeof(RectTransform));
            go.transform.SetParent(SceneRoot.Cards.transform, false);
            return go.AddComponent<T>();
        }

        private static T NewChild<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Spends the scene's energy (saved at once) and plays it; without the energy the
        /// out-of-energy popup opens over the browser.
        /// </summary>
        private void OnSceneSelected(SceneConfig config, Button button)
        {
            var energyCost = EnergyStateService.GetEnergyPerScene();
            if (!EnergyStateService.HasEnoughEnergyToPlayScene(energyCost))
            {
                Log.Info("Not enough energy to play " + config.SceneId);
                InjectionService.Inject(new OpenOutOfEnergyPopupCommand(button.transform as RectTransform, OutOfEnergyFunnelSource.SceneBrowser))
                    .Execute().StartAndCatch();
                return;
            }

            GameStateService.Save(() =>
            {
                EnergyStateService.ConsumeEnergy(energyCost);
                SceneStateService.SetLastActiveScene(config);
            });
            InjectionService.Inject(new PlaySceneCommand(config)).Execute();
        }

        private void DisposeCards()
        {
            foreach (var controller in cardControllers)
            {
                controller.Dispose();
            }

            cardControllers.Clear();
        }

        public override void Dispose()
        {
            DisposeCards();
            chapterControllers.ForEach(controller => controller.Dispose());
            chapterControllers.Clear();
            if (starBoostButtonController != null)
            {
                starBoostButtonController.Dispose();
                energyDiscountButtonController.Dispose();
            }

            base.Dispose();
        }
    }
}
