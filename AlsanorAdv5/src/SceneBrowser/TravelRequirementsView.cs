/*
 * Holds Inspector-assigned references for a travel requirements screen and has no logic of its
 * own. Header attributes group the fields into general, chapter, level, travel-now and coming-soon
 * sections, each with the texts, buttons, book covers and containers that section needs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.SceneBrowser
{
    public class TravelRequirementsView : MonoBehaviour
    {
        /// <summary>
        /// Header labels only group fields in the Unity Inspector and have no effect at runtime.
        /// </summary>
        [Header("General")]
        public TextMeshProUGUI TitleText;
        public GameObject TravelRequirementsContainer;
        public Animator ScreenAnimator;

        [Header("Chapter")]
        public TextMeshProUGUI FinishChapterText;
        public TextMeshProUGUI FinishChapterCompleteText;
        public SimpleButton FinishChapterPlayButton;
        public Image FinishChapterPlayButtonBackground;
        
        /// <summary>
        /// Level goal section: target and completion texts, level number, and shop and storage
        /// buttons.
        /// </summary>
        [Header("June Level")]
        public TextMeshProUGUI ReachLevelText;
        public TextMeshProUGUI OpenStorageText;
        public TextMeshProUGUI ReachLevelCompleteText;
        public TextMeshProUGUI LevelNumberText;
        public SimpleButton ShopButton;
        public Image ShopButtonBackground;
        public SimpleButton StorageButton;
        
        /// <summary>
        /// Travel-now section: book cover, title and chapter texts, plus separate normal and locked
        /// travel buttons.
        /// </summary>
        [Header("Travel Now")]
        public GameObject TravelNowBook;
        public BookCoverView TravelNowBookCover;
        public SimpleButton TravelNowButton;
        public SimpleButton TravelNowButtonLocked;
        public TextMeshProUGUI TravelNowTitleText;
        public TextMeshProUGUI TravelNowChapterText;
        
        /// <summary>
        /// Coming-soon section: its own book cover, headline, timer and generic texts.
        /// </summary>
        [Header("Comming Soon")]
        public GameObject ComingSoonContainer;
        public BookCoverView ComingSoonBookCover;
        public TextMeshProUGUI ComingSoonHeadlineText;
        public TextMeshProUGUI ComingSoonInText;
        public TextMeshProUGUI ComingSoonTimerText;
        public TextMeshProUGUI ComingSoonGenericText;
    }
}
