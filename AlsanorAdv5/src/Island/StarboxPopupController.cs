using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Store;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The star box popup: shows how many star and mastery boxes the player holds; an open button
    /// opens a box of its kind (ConsumeStarBoxCommand) and shows the cards it gave. A kind the
    /// player holds none of cannot be opened. A tap on a box opens what it can give, in the star
    /// box's or the mastery box's info popup.
    /// </summary>
    public class StarboxPopupController : PopupSceneController<StarboxPopupController, StarboxPopupRoot>
    {
        [Inject] public StarBoxStateService StarBoxStateService { private get; set; }

        /// <summary>
        /// The cards of the box opened last, empty before one is opened.
        /// </summary>
        public StarBoxCard[] Cards { get; private set; } = new StarBoxCard[0];

        public IEnumerator Init(RectTransform origin)
        {
            AddListeners(SceneRoot.CloseButton);
            SceneRoot.OpenStarboxButton.onClick.AddListener(OnOpenStarBox);
            SceneRoot.OpenMasteryboxButton.onClick.AddListener(OnOpenMasteryBox);
            SceneRoot.StarBoxButton.onClick.AddListener(OnStarBoxInfo);
            SceneRoot.MasteryBoxButton.onClick.AddListener(OnMasteryBoxInfo);
            ShowCards(new StarBoxCard[0]);
            UpdateAmounts();
            return Display(origin);
        }

        /// <summary>
        /// Opens a box of the type and shows its cards; source names who asked, for the log.
        /// </summary>
        public void OnBoxOpen(BoxType type, string source = null)
        {
            InjectionService.Inject(new ConsumeStarBoxCommand(type)).Execute()
                .ContinueWith(cards =>
                {
                    ShowCards(cards);
                    UpdateAmounts();
                })
                .StartAndCatch();
        }

        /// <summary>
        /// While a tutorial points at a card, the popup can't be closed nor another box opened;
        /// the first tap on a card gives both back.
        /// </summary>
        public void AddListenersForTutorial()
        {
            SetCanClosePopup(false);
            SceneRoot.OpenStarboxButton.interactable = false;
            SceneRoot.OpenMasteryboxButton.interactable = false;
            foreach (var card in SceneRoot.Cards)
            {
                card.CardButton.onClick.AddListener(OnTutorialCardTapped);
            }
        }

        private void OnTutorialCardTapped()
        {
            foreach (var card in SceneRoot.Cards)
            {
                card.CardButton.onClick.RemoveListener(OnTutorialCardTapped);
            }
            SetCanClosePopup(true);
            UpdateAmounts();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.OpenStarboxButton.onClick.RemoveListener(OnOpenStarBox);
            SceneRoot.OpenMasteryboxButton.onClick.RemoveListener(OnOpenMasteryBox);
            SceneRoot.StarBoxButton.onClick.RemoveListener(OnStarBoxInfo);
            SceneRoot.MasteryBoxButton.onClick.RemoveListener(OnMasteryBoxInfo);
            base.RemoveListeners();
        }

        private void OnOpenStarBox()
        {
            OnBoxOpen(BoxType.StarBox, "starbox_popup");
        }

        private void OnOpenMasteryBox()
        {
            OnBoxOpen(BoxType.MasteryBox, "starbox_popup");
        }

        private void OnStarBoxInfo()
        {
            var origin = (RectTransform) SceneRoot.StarBoxButton.transform;
            PopupLoader.Load<StarBoxInfoPopupRoot, StarBoxInfoPopupController>(controller => controller.Init(origin, SceneRoot.DescriptionText))
                .StartAndCatch();
        }

        private void OnMasteryBoxInfo()
        {
            var origin = (RectTransform) SceneRoot.MasteryBoxButton.transform;
            PopupLoader.Load<MasteryBoxInfoPopupRoot, MasteryBoxInfoPopupController>(controller => controller.Init(origin, SceneRoot.DescriptionText))
                .StartAndCatch();
        }

        private void UpdateAmounts()
        {
            int starBoxes = StarBoxStateService.GetAmount(BoxType.StarBox);
            int masteryBoxes = StarBoxStateService.GetAmount(BoxType.MasteryBox);
            SceneRoot.StarBoxAmountText.text = starBoxes.ToString();
            SceneRoot.MasteryBoxAmountText.text = masteryBoxes.ToString();
            SceneRoot.OpenStarboxButton.interactable = starBoxes > 0;
            SceneRoot.OpenMasteryboxButton.interactable = masteryBoxes > 0;
        }

        /// <summary>
        /// A card view a box gave no card for stays hidden.
        /// </summary>
        private void ShowCards(StarBoxCard[] cards)
        {
            Cards = cards;
            for (int i = 0; i < SceneRoot.Cards.Length; i++)
            {
                var view = SceneRoot.Cards[i];
                view.gameObject.SetActive(i < cards.Length);
                if (i < cards.Length)
                {
                    view.Title.text = cards[i].RewardController.GetTitleText();
                    view.Subtitle.text = cards[i].RewardController.GetSubtitleText();
                    view.Rarity.text = cards[i].Rarity.ToString();
                }
            }
        }
    }
}
