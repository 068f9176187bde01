/*
 * Lets the player pick a club language from a popup and writes the choice into the club creation
 * data. Execute reads the current language from the metadata's language code and builds a
 * language-to-label map from every supported language. It then opens the shared selection popup
 * with the labels and the current row. The returned row is mapped back to its language, stored as
 * an ISO code in the metadata, and yielded as the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using UnityEngine;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Utils;
using Alsanor.Clubs;
#pragma warning disable

namespace Alsanor.Adv5.Clubs
{
    public class ChangeClubLanguageCommand : IResultCommandAsync<AlsanorSystemLanguage>
    {
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        private readonly ClubCreationData clubCreationData;

        public ChangeClubLanguageCommand(ClubCreationData clubCreationData)
        {
            this.clubCreationData = clubCreationData;
        }

        public IEnumerator<AlsanorSystemLanguage> Execute()
        {
            AlsanorSystemLanguage clubLanguage = LocalisationService.DetermineLanguage(clubCreationData.Metadata.Language);

            string descriptionText = LocalisationService.GetText("clubs.creation4_language");

            Dictionary<AlsanorSystemLanguage, string> localisedOptions = CreateOptions();
            // Keys and Values of one unmodified Dictionary enumerate in the same order, so
            // localisations[i] labels languages[i] and the popup's index maps straight back.
            AlsanorSystemLanguage[] languages = localisedOptions.Keys.ToArray();
            string[] localisations = localisedOptions.Values.ToArray();
            // Is -1 when the current language is not among the supported ones.
            int index = Array.IndexOf(languages, clubLanguage);

            return PopupLoader.ForceLoad<ClubCreationDetailsSelectionRoot, ClubCreationDetailsSelectionController>(true)
                .ContinueWith(controller => controller.InitAndAwait(descriptionText, localisations, index))
                .ContinueWith(selectedIndex =>
                {
                    AlsanorSystemLanguage newLanguage = languages[selectedIndex];

                    clubCreationData.Metadata.Language = newLanguage.ToIsoCode();

                    return newLanguage;
                });
        }

        private Dictionary<AlsanorSystemLanguage, string> CreateOptions()
        {
            var result = new Dictionary<AlsanorSystemLanguage, string>();

            foreach (AlsanorSystemLanguage lang in SupportedLanguages.Languages) {
                // Add throws if SupportedLanguages lists a language twice.
                result.Add(lang, LocalisationService.GetText(lang.ToTextkey()));
            }

            return result;
        }
    }
}
