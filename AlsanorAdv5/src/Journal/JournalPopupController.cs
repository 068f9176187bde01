using System.Collections;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Journal {
    /// <summary>
    /// The journal of a chapter, opened from the scene browser: its cover (the chapter's number
    /// and title), the chapter's journal text (downloaded with the chapter's journal locales; the
    /// spinner shows meanwhile) and a clue view a clue of the chapter, showing the clues found in
    /// its scenes. The close and continue buttons close it.
    /// </summary>
    public class JournalPopupController : PopupSceneController<JournalPopupController, JournalPopupRoot> {
        [Inject] public SceneConfigService SceneConfigService { private get; set; }
        [Inject] public SceneStateService SceneStateService { private get; set; }

        public int ChapterNumber { get; private set; }

        public IEnumerator Init(int chapterNumber, RectTransform origin = null) {
            ChapterNumber = chapterNumber;
            var chapterId = SceneConfigExtensions.ToChapterId(chapterNumber);
            return base.Init()
                .ContinueWith(() => {
                    AddListeners(SceneRoot.JournalNavigationView.CloseButton);
                    AddListeners(SceneRoot.JournalNavigationView.ContinueButton);
                    SceneRoot.CoverChapter.text = LocalisationService.GetChapterName(chapterNumber);
                    SceneRoot.JournalDescription.Spinner.SetActive(true);
                    DisplayClues();
                })
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => InjectionService.Inject(new DownloadJournalLocalesCommand(chapterId)).Execute())
                .ContinueWith(() => {
                    var description = SceneRoot.JournalDescription;
                    SceneRoot.CoverTitle.text = LocalisationService.GetChapterOverviewTitle(chapterId);
                    description.TitleText.text = SceneRoot.CoverTitle.text;
                    description.SubTitleText.text = LocalisationService.GetText(JournalConstants.JournalSubtitleLocaKey);
                    description.BodyText.text = LocalisationService.GetText(JournalConstants.JournalBodyTextLocaKey);
                    description.Spinner.SetActive(false);
                });
        }

        /// <summary>
        /// The chapter's clues in scene order: found ones show their image, the others stay
        /// unknown; views beyond the chapter's clues are hidden.
        /// </summary>
        private void DisplayClues() {
            var found = SceneConfigService.GetConfigsInChapter(ChapterNumber)
                .SelectMany(config => {
                    var scene = SceneStateService.GetScene(config.SceneId);
                    var sceneFound = scene == null ? 0 : scene.Clues;
                    return Enumerable.Range(0, config.TotalClues).Select(index => index < sceneFound);
                })
                .ToList();
            var views = SceneRoot.JournalClues.Clues;
            for (var i = 0; i < views.Count; i++) {
                var view = views[i];
                view.Container.SetActive(i < found.Count);
                var isFound = i < found.Count && found[i];
                view.Image.gameObject.SetActive(isFound);
                view.Unknown.gameObject.SetActive(!isFound);
                view.ClueButton.interactable = isFound;
            }
        }
    }
}
