/*
 * Runs the anniversary popup. On init it hides the HUD and saves the current UTC time as the last
 * anniversary popup time. It then chains base initialisation, localised text setup, character
 * creation, display and listener registration, in that order. Closing fades the character out,
 * hides the popup and shows the island HUD group again. Dispose releases the character controller
 * before the base dispose.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Anniversary
{
    public class AnniversaryPopupController : PopupSceneController<AnniversaryPopupController, AnniversaryPopupRoot>
    {
        [Inject] public CacheStateService CacheStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public HudController HudController { private get; set; }

        private UICharacterController uiCharacterController;

        /// <summary>
        /// HudController.Hide and SetPopupSeen run as soon as Init is called, before any of the
        /// returned coroutine is enumerated; the chained steps run only as that coroutine is
        /// driven.
        /// </summary>
        public override IEnumerator Init()
        {
            HudController.Hide();

            SetPopupSeen();

            return base.Init()
                .ContinueWith(() => { InitText(); })
                .ContinueWith(() => { InitCharacter(); })
                .ContinueWith(() => Display())
                .ContinueWith(() => { AddListeners(); });
        }

        public override void Dispose()
        {
            uiCharacterController.SafeDispose();

            base.Dispose();
        }

        protected override void OnCloseAction()
        {
            uiCharacterController.FadeOut();
            Hide();

            HudController.Display(HudGroupType.Island);
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
        }

        private void InitText()
        {
            SceneRoot.TitleText.text = LocalisationService.GetText("popup.anniversary.title1");
            SceneRoot.SubtitleText.text = LocalisationService.GetText("popup.anniversary.title2");
            SceneRoot.TitleDescriptionText.text = LocalisationService.GetText("popup.anniversary.intro");
            SceneRoot.GiftTitleText.text = LocalisationService.GetText("popup.anniversary.subtitle1");
            SceneRoot.GiftDescriptionText.text = LocalisationService.GetText("popup.anniversary.text1");
            SceneRoot.EnergyTitleText.text = LocalisationService.GetText("popup.anniversary.subtitle2");
            SceneRoot.EnergyDescriptionText.text = LocalisationService.GetText("popup.anniversary.text2");
            SceneRoot.CloseButtonText.text = LocalisationService.GetText("popup.anniversary.ok_button");

            var multiplier = ConstantsConfigService.EnergyConstantsConfig.AnniversarySpeedup;
            // The speedup value from the energy constants is passed as the "amount" parameter of
            // the multiplier text.
            SceneRoot.EnergyMultiplierText.text = LocalisationService.GetText("popup.anniversary.multiplier", "amount", multiplier);
        }

        private void SetPopupSeen()
        {
            // The timestamp is written inside the Save callback, so the update goes through the
            // game state service's save.
            GameStateService.Save(() =>
            {
                CacheStateService.State.LastAnniversaryPopup = Scheduler.UtcNow;
            });
        }

        private void InitCharacter()
        {
            // One above the popup canvas order, e.g. 10 becomes 11, so a canvas using it renders
            // over the popup.
            int characterCanvasSortingOrder = SceneRoot.Canvas.sortingOrder + 1;

            // Kept in a field because OnCloseAction fades it out and Dispose disposes it.
            uiCharacterController = InjectionService.Inject(new UICharacterController());
            uiCharacterController.Init(
                SceneRoot.CharacterContainer,
                "june",
                "flirty",
                1,
                100f,
                LayerConstants.UI,
                characterCanvasSortingOrder);
            uiCharacterController.TransitionIn(100f, FadeOutAnimationDuration, string.Empty);
        }
    }
}
