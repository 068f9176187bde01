/*
 * Drives one egg card in the egg selection list: it fills the card's texts, loads the egg image
 * through a shared CachedSpriteDownloader, and runs a two-tap choice. The first tap on a card
 * centres the scroll view on it and shows its select button, hiding the button of the card picked
 * before. A second tap on the same card, or a press of the select button, opens the confirmation
 * popup for that bird config. The picked card is held in a static field shared by all cards.
 * Injected services must be set before Init, which reads LocalisationService.
 */
using System;
using UnityEngine.SceneManagement;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Alsanor.Adv5.Aviary
{
    public class EggSelectionCardController : IDisposable
    {
        private const float TransitionDuration = 0.3f;
        /// <summary>
        /// Shared by every card so only one card shows its select button; Dispose on any card
        /// clears it.
        /// </summary>
        private static EggSelectionCardController currentSelectedCardController = null;
        private UnityEngine.UI.ScrollRect scrollRect;
        private readonly EggSelectionCardView cardView;
        private readonly BirdConfig config;

        [Inject] public SceneLoader SceneLoader { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }

        private CachedSpriteDownloader spriteDownloader;
        
        public EggSelectionCardController(EggSelectionCardView cardView, BirdConfig config)
        {
            this.cardView = cardView;
            this.config = config;
            cardView.CardButton.onClick.AddListener(OnCardPreselect);
            cardView.SelectButton.onClick.AddListener(OnCardSelect);
            // The card starts with its select button hidden until it is tapped.
            Deselect();
        }

        public void Init(CachedSpriteDownloader spriteDownloader)
        {
            this.spriteDownloader = spriteDownloader;
            InitLocalisation();
            InitImage();
        }

        private void InitImage()
        {
            // The image name is AviaryConstants.EggImageName formatted with the bird config's Id,
            // and it must match a sprite name in the downloader's bundle.
            var eggImageName = string.Format(AviaryConstants.EggImageName, config.Id);
            spriteDownloader.AssignSpriteWhenLoaded(eggImageName, cardView.EggImage, cardView.ProgressView);
            cardView.EggImage.desaturation = 0f;
        }

        private void InitLocalisation()
        {
            cardView.ButtonText.text = LocalisationService.GetText("popup.aviary.egg_selection.button_select");
            cardView.EggNameText.text = LocalisationService.GetBirdName(config.Id);
            cardView.EggSpecsText.text = $"{TextMeshProConstants.AviaryBirdUpgrade.ToFormattedString(string.Empty)} {GetIncubationStepAmount()}";
        }

        private int GetIncubationStepAmount()
        {
            return config.Phases[BirdPhase.Incubation].GetIncubationStepAmount();
        }

        private void OnCardPreselect()
        {
            CenterScrollRectOnCard();
            if (currentSelectedCardController != null)
            {
                if (currentSelectedCardController == this)
                {
                    OnCardSelect();
                    return;
                }

                currentSelectedCardController.Deselect();
            }

            currentSelectedCardController = this;
            cardView.SelectButton.gameObject.SetActive(true);
        }

        private void CenterScrollRectOnCard()
        {
            if (scrollRect == null)
            {
                // Found once among the card's parent objects and reused on later taps.
                scrollRect = cardView.transform.GetComponentInParent<UnityEngine.UI.ScrollRect>();
            }
            
            scrollRect.CenterObject(cardView.transform, TransitionDuration);
        }

        private void Deselect()
        {
            cardView.SelectButton.gameObject.SetActive(false);
        }

        private void OnCardSelect()
        {
            SceneLoader.Load<EggSelectionConfirmPopupController>(typeof(EggSelectionConfirmPopupRoot), LoadSceneMode.Additive, true)
                .ContinueWith(controller => controller.Init(config))
                .StartAndCatch();
        }

        public void Dispose()
        {
            currentSelectedCardController = null;
            cardView.CardButton.onClick.RemoveAllListeners();            
            cardView.SelectButton.onClick.RemoveAllListeners();
            // Destroys the card's GameObject, so the controller must not be used after Dispose.
            UnityEngine.Object.Destroy(cardView.gameObject);
        }

        public Sequence TransitionIn(int i)
        {
            // The card starts transparent and offset by 200, then moves to offset 0 and full alpha
            // over TransitionDuration.
            cardView.CanvasGroup.alpha = 0f;
            cardView.CellViewScaler.VerticalOffset = 200f;
            cardView.gameObject.SetActive(true);
            var transition = DOTween.Sequence();
            transition.Join(cardView.CanvasGroup.DOFade(1f, TransitionDuration));
            transition.Join(
                DOTween.To(() => cardView.CellViewScaler.VerticalOffset,
                    value => { cardView.CellViewScaler.VerticalOffset = value; }, 0f, TransitionDuration));
            transition.SetEase(Ease.Linear);
            // Staggers cards by index: card 4 starts after 0.2 s, so the list fades and slides in
            // one card after another.
            transition.SetDelay(0.05f * i);
            return transition;
        }

        public Sequence TransitionOut(int i)
        {
            var transition = DOTween.Sequence();
            transition.Join(cardView.CanvasGroup.DOFade(0f, TransitionDuration));
            // Mirrors TransitionIn, moving to -200 while fading out; it does not deactivate the
            // card.
            transition.Join(
                DOTween.To(() => cardView.CellViewScaler.VerticalOffset,
                    value => { cardView.CellViewScaler.VerticalOffset = value; }, -200f, TransitionDuration));
            transition.SetDelay(0.05f * i);
            return transition;
        }
    }
}
