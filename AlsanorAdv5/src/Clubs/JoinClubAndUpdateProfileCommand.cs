/*
 * Joins the club named by the base command's id through the clubs service, as the update step of
 * UpdateClubProfileCommand. On success, one Save callback stores the joined club's name and a
 * club-notifications timestamp. The timestamp is the scheduler's current UTC time in microseconds.
 * The service result is returned unchanged in every case.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;



namespace Alsanor.Adv5.Clubs
{
    public class JoinClubAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public MessageQueueService MessageQueueService { private get; set; }
        [Inject]
        public IScheduler Scheduler { private get; set; }

        public JoinClubAndUpdateProfileCommand(string clubId) : base(clubId, false)
        {
        }

        protected override IEnumerator<ClubResponseResult> UpdateClub()
        {
            return ClubsService.JoinClub(clubId)
                .ContinueWith(club =>
                {
                    if (club.Result == ClubResponseResult.Success)
                    {
                        GameStateService.Save(() =>
                        {
                            PlayerProfileStateService.UpdateClubName(club.Name);
                            MessageQueueService.SaveTimeStamp("club_notifications", Scheduler.UtcNow.ToUnixTimestampInMicroSeconds());
                        });
                    }

                    return club.Result;
                });
        }
    }
}
