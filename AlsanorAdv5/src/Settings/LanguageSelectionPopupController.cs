/*
 * Popup that lists the supported languages and applies a new one on confirm. Init clears any
 * pending choice, makes one row per supported language from a hidden prefab, sorts them by
 * localised name, and scrolls to the current language. Scrolling and listeners are switched on
 * only after Display finishes. A click highlights the row and records a pending language unless it
 * is already current. Confirm closes when nothing is pending, otherwise it runs
 * UpdateLanguageAndReloadCommand, and Dispose removes row listeners and destroys the rows.
 */
using System.Collections;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Settings
{
    public class LanguageSelectionPopupController : PopupSceneController<LanguageSelectionPopupController, LanguageSelectionPopupRoot>
	{
        private List<LanguageView> languageViews;
        /// <summary>
        /// None means no change; holds a language only when it differs from the current one.
        /// </summary>
        private OptionalResult<AlsanorSystemLanguage> selectedLanguageIsoCode;

        public override IEnumerator Init()
        {
            selectedLanguageIsoCode = OptionalResult.None;
            // Kept off until AddListeners, after Display completes.
            SceneRoot.ScrollRect.enabled = false;
            SceneRoot.ConfirmButtonText.text = LocalisationService.GetText("popup.settings.confirm");
            SceneRoot.Description.text = LocalisationService.GetText("popup.settings.language.description");
            
            InitLanguageViews();
            
            return Display(null).ContinueWith(
                () => {
                    AddListeners();
                });
        }

        public override void Dispose()
        {
            base.Dispose();
            
            // Unity reports destroyed objects as null, so rows already gone are skipped.
            for (var index = 0; index < languageViews.Count; ++index)
            {
                if (languageViews[index] != null)
                {
                    languageViews[index].Button.onClick.RemoveAllListeners();
                    UnityEngine.Object.Destroy(languageViews[index].gameObject);
                }
            }
        }

        protected override void OnCloseAction()
        {
            Dispose();
            Hide();
        }
        
        protected override void AddListeners()
        {
            SceneRoot.ScrollRect.enabled = true;
            SceneRoot.ConfirmButton.onClick.AddListener(OnConfirmClick);
            // A tap on the blocking background closes like the close button.
            SceneRoot.BlockingBackground.onClick.AddListener((eventData) => OnCloseAction());
            AddListeners(SceneRoot.CloseButton);
        }

        private void InitLanguageViews()
        {
            SceneRoot.gameObject.SetActive(true);
            // The template row is hidden so only clones appear as rows.
            SceneRoot.LanguagePrefab.gameObject.SetActive(false);
            languageViews = new List<LanguageView>();
            var selectedViewIndex = 0;
            for (var i = 0; i < SupportedLanguages.Languages.Length; ++i)
            {
                var view = SceneRoot.LanguagePrefab.Clone(SceneRoot.ScrollRect.viewport);
                view.Text.text = LocalisationService.GetText(SupportedLanguages.Languages[i].ToTextkey());
                // Copied to a local so each click handler captures its own language; the for
                // variable i is shared across iterations.
                var language = SupportedLanguages.Languages[i];
                view.Button.onClick.AddListener(() => OnLanguageClick(view, language));
                var isCurrentLanguage = IsCurrentLanguage(SupportedLanguages.Languages[i]);
                SetLanguageViewSelected(view, isCurrentLanguage);
                if (isCurrentLanguage)
                {
                    // Indexes languageViews in creation order, not sorted order; if the current
                    // language is unsupported it stays 0.
                    selectedViewIndex = i;
                }

                languageViews.Add(view);
                view.transform.SetParentSortedInHierarchy(SceneRoot.ScrollRect.content, SortingFunc);
            }

            FocusOnSelectedLanguage(selectedViewIndex);
        }

        private bool IsCurrentLanguage(AlsanorSystemLanguage language)
        {
            return LocalisationService.CurrentLanguage == language;
        }

        private void OnLanguageClick(LanguageView viewClicked, AlsanorSystemLanguage language)
        {
            languageViews.ForEach(view => SetLanguageViewSelected(view, view == viewClicked));
            // Clicking the current language clears the pending choice, so Confirm just closes.
            selectedLanguageIsoCode = IsCurrentLanguage(language) ? OptionalResult<AlsanorSystemLanguage>.None : OptionalResult.Create(language);
        }

        private void OnConfirmClick()
        {
            if (selectedLanguageIsoCode.HasNothing)
            {
                OnCloseAction();
            }
            else
            {
                InjectionService.Inject(new UpdateLanguageAndReloadCommand(selectedLanguageIsoCode.Value))
                    .Execute();
            }
        }

        private void SetLanguageViewSelected(LanguageView view, bool isSelected)
        {
            view.Text.color = !isSelected ? SceneRoot.DefaultLanguageColor : SceneRoot.SelectedLanguageColor;
            view.Icon.enabled = isSelected;
        }

        /// <summary>
        /// Forcing a canvas update makes positions and content size current. The threshold is half
        /// the overflow: content 1200 and view 400 give 400, so a row at y -700 asks for 700 and is
        /// clamped to 400.
        /// </summary>
        private void FocusOnSelectedLanguage(int selectedViewIndex)
        {
            Canvas.ForceUpdateCanvases();
            var scrollRectPosition = SceneRoot.ScrollRect.content.localPosition;
            var restrainThreshhold = (SceneRoot.ScrollRect.content.sizeDelta.y - SceneRoot.ScrollRect.GetComponent<RectTransform>().sizeDelta.y) / 2f;
            scrollRectPosition.y = Mathf.Clamp(-languageViews[selectedViewIndex].transform.localPosition.y, -restrainThreshhold, restrainThreshhold);
            SceneRoot.ScrollRect.content.localPosition = scrollRectPosition;
        }

        /// <summary>
        /// True when the first row's text sorts after the second's, ignoring case; a transform
        /// without LanguageView is never placed after another.
        /// </summary>
        private bool SortingFunc(Transform trans1, Transform trans2)
        {
            var languageView1 = trans1.GetComponent<LanguageView>();
            var languageView2 = trans2.GetComponent<LanguageView>();

            if (languageView1 == null) return false;
            if (languageView2 == null) return true;

            return string.Compare(languageView1.Text.text, languageView2.Text.text, System.StringComparison.InvariantCultureIgnoreCase) > 0;
        }
    }

    public class LanguageSelectionPopupRoot : PopupSceneRoot<LanguageSelectionPopupRoot, LanguageSelectionPopupController>
    {
        public PointerListener BlockingBackground;
        public Color SelectedLanguageColor;
        public Color DefaultLanguageColor;
        public ScrollRect ScrollRect;
        public LanguageView LanguagePrefab;
        public Button ConfirmButton;
        public Button CloseButton;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI ConfirmButtonText;

        public override System.Type[] GetPopupSources()
        {
            // SettingsRoot is the only listed popup source.
            return new System.Type[] { typeof(SettingsRoot) };
        }
    }
}
