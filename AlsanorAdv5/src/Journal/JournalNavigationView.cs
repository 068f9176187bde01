/*
 * Holds Inspector-assigned references for journal navigation: close and continue buttons with
 * their containers, a chapter selection view, and the continue button's label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5.SceneBrowser;

namespace Alsanor.Adv5.Journal
{
    public class JournalNavigationView : MonoBehaviour
    {
        public GameObject CloseButtonContainer;
        public Button CloseButton;
        public ChapterSelectionView ChapterSelectionView;
        public CanvasGroup ContineButtonContainer;
        public Button ContinueButton;
        public TextMeshProUGUI ContinueButtonText;
    }
}
