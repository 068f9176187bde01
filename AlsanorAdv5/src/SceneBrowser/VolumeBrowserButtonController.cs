/*
 * Controls the button that opens the volume browser. Init shows or hides the button's container
 * based on availability checks and wires up its click. A click makes the canvas group
 * non-interactive and runs the action given at construction. Display and Hide fade the group in or
 * out over a quarter second, or set its alpha instantly, and only Display restores interactivity.
 * UpdateVolumeColor tints the books image with the active volume's configured colour.
 */
using DG.Tweening;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeBrowserButtonController
    {
        private readonly VolumeBrowserButtonView view;

        private const float ShowHideTweenDuration = 0.25f;

        [Inject]
        public Services.SceneStateService SceneStateService { private get; set; }

        [Inject]
        public Services.VolumeConfigService VolumeConfigService { private get; set; }

        [Inject]
        public Services.ChapterConfigService ChapterConfigService { private get; set; }

        [Inject]
        public Services.FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }

        public System.Action OnClickAction { get; private set; }

        public VolumeBrowserButtonController(VolumeBrowserButtonView view, System.Action onClickAction)
        {
            OnClickAction = onClickAction;
            this.view = view;
        }

        public void Init()
        {
            view.Container.gameObject.SetActive(IsAvailable());
            AddListeners();
        }

        private void AddListeners()
        {
            // Clearing first means repeated Init calls do not stack handlers, so one click runs
            // OnClick once.
            view.Button.onClick.RemoveAllListeners();
            view.Button.onClick.AddListener(OnClick);
        }

        private bool IsAvailable()
        {
            var comicsAvailable = SceneStateService.HasMasteredAdventureScene(100);
            var previewAvailable = ChapterConfigService.IsChapterAvailable(101);
            var partTwoMasteryButtonEnabled = SceneStateService.GetLatestSceneInVolume(2) != null;

            // The button shows when both the scene-mastery and chapter checks pass, or when volume
            // 2 already has a latest scene.
            return (comicsAvailable && previewAvailable) || partTwoMasteryButtonEnabled;
        }

        private void OnClick()
        {
            // Interaction stays off until Display is called again, so repeated taps cannot fire
            // the action twice in the meantime.
            view.rootCanvasGroup.interactable = false;

            OnClickAction.Invoke();
        }

        public void UpdateVolumeColor()
        {
            var activeSceneVolume = SceneStateService.GetActiveVolume();

            var volumeConfig = VolumeConfigService.GetVolumeConfig(activeSceneVolume);

            var volumeColor = volumeConfig.ColorAsHex.ToColor();

            view.BooksImage.color = volumeColor;
        }

        public void Display(bool instantly = false)
        {
            view.rootCanvasGroup.interactable = true;
            if (instantly)
            {
                view.rootCanvasGroup.alpha = 1;
            }
            else
            {
                view.rootCanvasGroup.DOFade(1f, ShowHideTweenDuration);
            }
        }

        public void Hide(bool instantly = false)
        {
            view.rootCanvasGroup.interactable = false;
            if (instantly)
            {
                view.rootCanvasGroup.alpha = 0;
            }
            else
            {
                view.rootCanvasGroup.DOFade(0f, ShowHideTweenDuration);
            }
        }
    }
}
