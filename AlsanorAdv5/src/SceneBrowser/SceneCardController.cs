/*
 * Binds one scene-browser card view to the state of one scene. Init must run before Setup: it
 * casts the view to SceneCard, keeps the selection callback and attaches the button listener,
 * which Dispose removes. Setup shows the title. It then either locks the card, when the scene has
 * no state yet, or unlocks it, sets the play button's sprite and energy text, fills the
 * hidden-object details and fires the mastered trigger. Subclasses change the lock and mastered
 * behaviour through the virtual methods.
 */
namespace Alsanor.Adv5.SceneBrowser
{
    using System;
    using Core;
    using Services;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// One card of the scene browser: an unlocked scene shows its energy cost on its play button
    /// (and its stars on a hidden-object card), a locked one tells what unlocks it. The play button
    /// hands the scene to the browser, which starts it.
    /// </summary>
    public class SceneCardController
    {
        /// <summary>
        /// Animator parameter ids are hashed once per instance instead of on every SetTrigger call.
        /// </summary>
        private readonly int lockedTrigger = Animator.StringToHash("locked");
        private readonly int masteredTrigger = Animator.StringToHash("mastered");

        [Inject] public SceneStateService SceneStateService { protected get; set; }
        [Inject] public LocalisationService LocalisationService { protected get; set; }
        [Inject] public EnergyStateService EnergyStateService { protected get; set; }

        private SceneCard view;
        private Action<SceneConfig, Button> onSceneSelected;

        protected SceneConfig SceneConfig { get; private set; }

        public bool IsLocked { get; private set; }

        public virtual void Init(SceneBrowserCard baseView, RectTransform leftCardPosition, RectTransform rightCardPosition, Action<SceneConfig, Button> onSceneSelected)
        {
            // The view must be a SceneCard, or this cast throws InvalidCastException.
            view = (SceneCard)baseView;
            this.onSceneSelected = onSceneSelected;
            view.Button.onClick.AddListener(OnButton);
        }

        public virtual void Setup(SceneConfig sceneConfig)
        {
            SceneConfig = sceneConfig;
            view.gameObject.SetActive(true);
            view.Title.text = LocalisationService.GetSceneName(sceneConfig.SceneId);
            var scene = SceneStateService.GetScene(sceneConfig.SceneId);
            // No scene state means the scene is not unlocked yet. Returning here leaves the price,
            // the button sprite and the hidden-object parts untouched.
            if (scene == null)
            {
                LockByProgress();
                return;
            }

            // The lock state is reset explicitly, because Lock may have set these on the same view
            // before.
            IsLocked = false;
            view.LockedText.gameObject.SetActive(false);
            view.Button.interactable = true;
            // The discount sprite marks scenes whose energy price is currently discounted.
            view.Button.image.sprite = EnergyStateService.AreScenesDiscounted() ? view.DiscountButton : view.DefaultButton;
            view.ButtonText.text = LocalisationService.GetText("popup.scene_browser.play_button",
                "icon_energy", TextMeshProConstants.Energy.ToFormattedString(), "amount", EnergyStateService.GetEnergyPerScene());
            // Only hidden-object cards have a scene number, stars and clues.
            if (view is HOSceneCard hiddenObjectCard)
            {
                SetupHiddenObjectCard(hiddenObjectCard, scene);
            }

            if (scene.IsMastered())
            {
                Master();
            }
        }

        /// <summary>
        /// The hidden-object card's scene number, its stars (one view a star) and found clues.
        /// </summary>
        private void SetupHiddenObjectCard(HOSceneCard card, SceneState scene)
        {
            card.SceneNumber.text = SceneConfig.GetSceneNumberString();
            var stars = scene.GetStarsProgress();
            // Stars are drawn only when the bar has at least one view per star. With fewer views,
            // the bar is left as it was.
            if (card.StarBar.StarViews.Length >= stars.Length)
            {
                new SceneBrowserStarBarViewController(card.StarBar).SetStarsAmount(stars);
            }

            // Slots past the scene's total clue count are hidden, and the first scene.Clues slots
            // show their found mark. With 5 slots, TotalClues 3 and Clues 1, slots 0 to 2 are
            // shown and only slot 0 is marked found.
            for (var i = 0; i < card.Clues.Length; i++)
            {
                card.Clues[i].gameObject.SetActive(i < SceneConfig.TotalClues);
                card.Clues[i].Found.gameObject.SetActive(i < scene.Clues);
            }
        }

        protected virtual void Master()
        {
            view.Animator.SetTrigger(masteredTrigger);
        }

        /// <summary>
        /// A scene not yet unlocked: the chapter's stars unlock the next scene.
        /// </summary>
        protected virtual void LockByProgress()
        {
            Lock(LocalisationService.GetText("popup.scene_browser.locked"), lockedTrigger);
        }

        /// <summary>
        /// Shared by all lock variants: the text explains the lock and the trigger picks the locked
        /// animation.
        /// </summary>
        protected void Lock(string text, int trigger)
        {
            IsLocked = true;
            view.Button.interactable = false;
            view.LockedText.gameObject.SetActive(true);
            view.LockedText.text = text;
            view.Animator.SetTrigger(trigger);
        }

        private void OnButton()
        {
            // Locked cards never call back, even though their button is also made
            // non-interactable.
            if (!IsLocked)
            {
                onSceneSelected(SceneConfig, view.Button);
            }
        }

        public void Dispose()
        {
            view.Button.onClick.RemoveListener(OnButton);
        }
    }
}
