using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Puzzle;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The photobook: its index holds a card per photo of the characters met up to the player's
    /// chapter, each showing how far the player has come with it (the character cards collected,
    /// its puzzle to solve, or completed). A card opens the photo's detail page; a photo whose
    /// cards are all collected opens its puzzle over the page. The detail page closes back to the
    /// index.
    /// </summary>
    public class PhotobookController : PopupSceneController<PhotobookController, PhotobookRoot>
    {
        [Inject] public PhotoConfigService PhotoConfigService { private get; set; }
        [Inject] public PhotobookStateService PhotobookStateService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }

        private readonly Dictionary<PhotoConfig, PhotobookPhotoCardView> cards = new Dictionary<PhotoConfig, PhotobookPhotoCardView>();

        public IEnumerator Init(RectTransform origin)
        {
            AddListeners(SceneRoot.CloseButton);
            AddListeners(SceneRoot.DetailPage.CloseButton);
            SceneRoot.DetailPage.IndexPageButton.onClick.AddListener(CloseDetailPage);
            SceneRoot.PhotoCardPrototype.gameObject.SetActive(false);
            CreatePhotoCards();
            CloseDetailPage();
            return Display(origin);
        }

        public void CloseDetailPage()
        {
            SceneRoot.DetailPage.gameObject.SetActive(false);
            SceneRoot.IndexPage.SetActive(true);
            foreach (var card in cards)
            {
                card.Value.ProgressText.text = GetProgressText(card.Key);
            }
        }

        /// <summary>
        /// The photo's page: the character, the photo, its story and the character cards it takes;
        /// with its cards collected and its puzzle not solved yet, the puzzle opens over it.
        /// </summary>
        public void OpenPhoto(PhotoConfig photo)
        {
            var page = SceneRoot.DetailPage;
            SceneRoot.IndexPage.SetActive(false);
            page.gameObject.SetActive(true);
            page.CharacterName.text = LocalisationService.GetCharacterName(photo.CharacterId, 1);
            page.PhotoName.text = LocalisationService.GetText("photobook." + photo.PhotoId + ".name");
            page.CharacterStoryText.text = LocalisationService.GetText("photobook." + photo.PhotoId + ".story");
            var collected = GetCollectedCards(photo);
            page.PhotobookRequirementsView.RequirementCounterText.text = collected + "/" + photo.CardsRequired;
            page.PhotobookRequirementsView.RequirementCheckmark.gameObject.SetActive(collected >= photo.CardsRequired);

            if (PhotobookStateService.State.Puzzles.Contains(photo.PhotoId))
            {
                SceneLoader.Load<PuzzleController>(typeof(PuzzleRoot), LoadSceneMode.Additive, true)
                    .ContinueWith(puzzle => puzzle.Init(photo.PhotoId))
                    .StartAndCatch();
            }
        }

        private void CreatePhotoCards()
        {
            PhotoConfigService.UpdateAvailablePhotoConfigs(SceneStateService.GetLatestChapterNumber());
            foreach (var photo in PhotoConfigService.AvailablePhotoConfigs.Values.SelectMany(photos => photos))
            {
                var card = Instantiate(SceneRoot.PhotoCardPrototype, SceneRoot.IndexPage.transform);
                card.name = "PhotoCard_" + photo.PhotoId;
                card.gameObject.SetActive(true);
                card.NameText.text = LocalisationService.GetText("photobook." + photo.PhotoId + ".name");
                card.Button.onClick.AddListener(() => OpenPhoto(photo));
                cards[photo] = card;
            }
        }

        private string GetProgressText(PhotoConfig photo)
        {
            if (PhotobookStateService.IsPhotoCompleted(photo.PhotoId))
            {
                return LocalisationService.GetText("photobook.photo.completed");
            }

            return PhotobookStateService.State.Puzzles.Contains(photo.PhotoId)
                ? LocalisationService.GetText("photobook.photo.puzzle")
                : GetCollectedCards(photo) + "/" + photo.CardsRequired;
        }

        /// <summary>
        /// Cards are collected for the current photo; a puzzle's or a completed photo's are all in.
        /// </summary>
        private int GetCollectedCards(PhotoConfig photo)
        {
            var state = PhotobookStateService.State;
            if (state.Puzzles.Contains(photo.PhotoId) || state.CompletedPhotos.Contains(photo.PhotoId))
            {
                return photo.CardsRequired;
            }

            return state.CurrentPhotoId == photo.PhotoId ? state.CollectedCards : 0;
        }

        protected override void RemoveListeners()
        {
            SceneRoot.DetailPage.IndexPageButton.onClick.RemoveListener(CloseDetailPage);
            foreach (var card in cards.Values)
            {
                card.Button.onClick.RemoveAllListeners();
            }

            base.RemoveListeners();
        }
    }
}
