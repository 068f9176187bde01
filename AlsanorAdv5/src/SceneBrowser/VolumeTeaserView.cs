/*
 * Unity component that holds the teaser's scene references. VolumeTeaserController slides
 * AnimationContainer, writes the four texts and passes BookCoverView and PileOfBooks to its book
 * cover controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class VolumeTeaserView : MonoBehaviour
    {
        public RectTransform AnimationContainer;

        public TextMeshProUGUI HeadlineText;
        public TextMeshProUGUI VolumeSummaryText;
        public TextMeshProUGUI UnlockText;
        public TextMeshProUGUI BookTitleText;

        public BookCoverView BookCoverView;

        public Image[] PileOfBooks;
    }
}
