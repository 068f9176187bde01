/*
 * Builds a two-entry map from club status to localised label and shows the labels in a selection
 * popup with the current status preselected. It then writes the status at the chosen position back
 * into the creation data. Keys and labels are split into parallel arrays, so one popup index picks
 * both the label shown and the status stored.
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
    /// <summary>
    /// Lets the player choose between open and closed and writes the chosen status into the
    /// creation data.
    /// </summary>
    public class ChangeClubTypeCommand : IResultCommandAsync<string>
    {
        private readonly ClubCreationData clubCreationData;

        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        public ChangeClubTypeCommand(ClubCreationData clubCreationData)
        {
            this.clubCreationData = clubCreationData;
        }

        public IEnumerator<string> Execute()
        {
            string clubType = clubCreationData.Status;

            string descriptionText = LocalisationService.GetText("clubs.creation4_type");

            // Keys and Values come from the same dictionary, so types[i] always matches
            // localisations[i].
            Dictionary<string, string> localisedOptions = CreateOptions();
            string[] types = localisedOptions.Keys.ToArray();
            string[] localisations = localisedOptions.Values.ToArray();
            // Gives -1 when the current status is neither open nor closed.
            int index = Array.IndexOf(types, clubType);

            return PopupLoader.ForceLoad<ClubCreationDetailsSelectionRoot, ClubCreationDetailsSelectionController>(true)
                .ContinueWith(controller => controller.InitAndAwait(descriptionText, localisations, index))
                .ContinueWith(selectedIndex =>
                {
                    // The returned index points into the same order as the labels that were shown,
                    // so it maps straight to a status.
                    string newType = types[selectedIndex];

                    // Only Status is changed; the rest of the creation data is left as it was.
                    clubCreationData.Status = newType;

                    return newType;
                });
        }

        private Dictionary<string, string> CreateOptions()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            // Each label key is built from the status value itself, as clubs.type_ followed by
            // ClubStatus.Open or ClubStatus.Closed.
            result.Add(ClubStatus.Open, LocalisationService.GetText($"clubs.type_{ClubStatus.Open}"));
            result.Add(ClubStatus.Closed, LocalisationService.GetText($"clubs.type_{ClubStatus.Closed}"));

            return result;
        }
    }
}
