/*
 * Inspector references for the chapter picker: canvas group, chapter views, paging buttons and a
 * progress colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class ChapterSelectionView : MonoBehaviour
    {
        public CanvasGroup CanvasGroup;
        public RectTransform RectTransform;
        public ChapterView[] Chapters;
        public Button PreviousButton;
        public Button NextButton;

        public Color ProgressColor;
    }
}
