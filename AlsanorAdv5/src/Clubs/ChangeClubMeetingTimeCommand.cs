/*
 * Lets the player pick a club meeting hour from a popup and records it in the club creation data
 * as both a local and a UTC hour. The options are the 24 hours from 0 to 23, labelled by a
 * formatting extension, and the stored hour preselects its row. The chosen hour is placed on
 * today's date and converted to UTC. The metadata then receives the local hour, the UTC hour and
 * the device's time zone name.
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
    public class ChangeClubMeetingTimeCommand : IResultCommandAsync<int>
    {
        private readonly ClubCreationData clubCreationData;

        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public ChangeClubMeetingTimeCommand(ClubCreationData clubCreationData)
        {
            this.clubCreationData = clubCreationData;
        }

        public IEnumerator<int> Execute()
        {
            string descriptionText = LocalisationService.GetText("clubs.creation4_meetingtime");

            Dictionary<int, string> localisedOptions = CreateOptions();
            int[] meetingTimes = localisedOptions.Keys.ToArray();
            string[] localisations = localisedOptions.Values.ToArray();
            // Keys are the hours themselves, so the index equals the stored hour for 0 to 23 and
            // is -1 for any other value.
            int index = Array.IndexOf(meetingTimes, clubCreationData.Metadata.MeetingTime);

            return PopupLoader.ForceLoad<ClubCreationDetailsSelectionRoot, ClubCreationDetailsSelectionController>(true)
                .ContinueWith(controller => controller.InitAndAwait(descriptionText, localisations, index))
                .ContinueWith(selectedIndex =>
                {
                    int newMeetingTime = meetingTimes[selectedIndex];

                    DateTime localNow = Scheduler.LocalNow;
                    // Today's date is used so the conversion applies the offset in force now; for
                    // example, choosing 18 at UTC+2 gives MeetingTimeUtc 16, and choosing 22 at
                    // UTC-5 wraps to 3.
                    DateTime newLocaleMeetingTime = new DateTime(localNow.Year, localNow.Month, localNow.Day, newMeetingTime, 0, 0, localNow.Kind);
                    newLocaleMeetingTime = newLocaleMeetingTime.ToUniversalTime();

                    clubCreationData.Metadata.MeetingTime = newMeetingTime;
                    clubCreationData.Metadata.MeetingTimeUtc = newLocaleMeetingTime.Hour;
                    // DaylightName is the zone's daylight-saving name, stored whether or not
                    // daylight saving is currently in effect.
                    clubCreationData.Metadata.TimeZone = TimeZone.CurrentTimeZone.DaylightName;

                    return newMeetingTime;
                });
        }

        private Dictionary<int, string> CreateOptions()
        {
            var result = new Dictionary<int, string>();

            for (int i = 0; i < 24; ++i) {
                result.Add(i, i.ToFormattedClubMeetingTime());
            }

            return result;
        }
    }
}
