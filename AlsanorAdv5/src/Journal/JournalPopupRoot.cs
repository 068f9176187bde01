/*
 * Holds the scene references for the full-screen journal popup: its camera, text, content views
 * and cover labels. The JournalPopupController type parameter pairs these references with that
 * controller.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.SceneBrowser;

namespace Alsanor.Adv5.Journal {
    public class JournalPopupRoot : FullScreenPopupSceneRoot<JournalPopupRoot, JournalPopupController> {
        public Camera JournalCamera;
        public TextMeshProUGUI JournalText;
        public JournalDescriptionView JournalDescription;
        public JournalCluesView JournalClues;
        public JournalPhotosView JournalPhotos;
        public JournalBookView JournalBook;
        public JournalNavigationView JournalNavigationView;
        public JournalDialogueLoaderView JournalDialogueLoader;
         
        [Header("Journal Cover Texts")]
        public TextMeshProUGUI CoverChapter;
        public TextMeshProUGUI CoverTitle;

        /// <summary>
        /// Lists SceneBrowserRoot as the single popup source type for the journal.
        /// </summary>
        public override Type[] GetPopupSources() {
            return new[] { typeof(SceneBrowserRoot) };
        }
    }
}
