/*
 * Groups an HO scene card's widgets: star bar, normal and locked scene-number labels, mastered
 * text, clue views and a labelled storage button.
 */
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class HOSceneCard : SceneCard
    {
        public SceneBrowserStarBarView StarBar;
        public TextMeshProUGUI SceneNumber;
        public TextMeshProUGUI SceneNumberLocked;

        public TextMeshProUGUI MasteredText;

        public SceneBrowserClueView[] Clues;
        public Button StorageButton;
        public TextMeshProUGUI StorageButtonText;
    }
}
