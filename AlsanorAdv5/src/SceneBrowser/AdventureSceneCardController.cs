/*
 * Runs an adventure scene card, which shows a greyed preview until the scene is mastered, a
 * star-count header and a lock message giving the star shortfall. Init must run first, because it
 * casts the view and caches the preview's colour effect that Setup and Master then use.
 */
namespace Alsanor.Adv5.SceneBrowser
{
    using Core;
    using Services;
    using UnityEngine;
    using UnityEngine.UI;

    public class AdventureSceneCardController : SceneCardController
    {
        /// <summary>
        /// Trigger hash passed to Lock when the chapter has too few stars.
        /// </summary>
        private readonly int lockedByStarsTrigger = Animator.StringToHash("locked_by_stars");

        private AdventureSceneCard view;
        private ColorFxImage grayscaleComponent;

        private const float DesaturationValue = 0.35f;

        public override void Init(SceneBrowserCard baseView, RectTransform leftCardPosition, RectTransform rightCardPosition, System.Action<SceneConfig, Button> onSceneSelected)
        {
            view = (AdventureSceneCard)baseView;
            AddGreyScaleForPreviewImage();

            base.Init(baseView, leftCardPosition, rightCardPosition, onSceneSelected);
        }

        private void AddGreyScaleForPreviewImage()
        {
            grayscaleComponent = view.ScenePreview as ColorFxImage;
            grayscaleComponent.desaturation = DesaturationValue;
        }

        protected override void Master()
        {
            // Mastered scenes show the preview in full colour, and Setup puts the 0.35
            // desaturation back when the card is set up again.
            grayscaleComponent.desaturation = 0;
            base.Master();
        }

        public override void Setup(SceneConfig sceneConfig)
        {
            var starsInChapter = SceneStateService.GetStarsInChapter(sceneConfig.GetChapterNumber());
            var stars = sceneConfig.Unlock.Stars;
            // For example, 4 stars earned of 10 required gives "4/10", with the earned count in
            // the Regular colour and the requirement in the Inactive colour.
            view.Header.text =
                $"<#{view.Regular.ToHex()}>{starsInChapter}</color>/<#{view.Inactive.ToHex()}>{stars}</color>";
            view.CompletedText.text = LocalisationService.GetText("popup.scene_browser.adventure_completed");

            grayscaleComponent.desaturation = DesaturationValue;

            base.Setup(sceneConfig);
        }

        protected override void LockByProgress()
        {
            var starsInChapter = SceneStateService.GetStarsInChapter(SceneConfig.GetChapterNumber());
            var stars = SceneConfig.Unlock.Stars;

            // The amount is the shortfall, so 10 required minus 4 earned asks for 6 more stars.
            var text = LocalisationService.GetText("popup.scene_browser.locked_get_more_stars", "amount", stars - starsInChapter, "icon_stars", TextMeshProConstants.Stars.ToFormattedString(string.Empty));
            Lock(text, lockedByStarsTrigger);
        }
    }
}
