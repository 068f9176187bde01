/*
 * Holds the scene browser list's cards, the left and right card anchor positions, its scroll view
 * and its journal card.
 */
namespace Alsanor.Adv5.SceneBrowser
{
    using Services;
    using UnityEngine;
    using UnityEngine.UI;

    public class SceneBrowserListView : MonoBehaviour
    {
        public SceneCard[] Cards;
        public RectTransform leftCardPosition;
        public RectTransform rightCardPosition;
        public ScrollRect ScrollRect;
        public JournalCard JournalCard;
    }
}
