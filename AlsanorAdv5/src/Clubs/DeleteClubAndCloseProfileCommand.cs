/*
 * Deletes the player's club through the clubs service as the update step of
 * UpdateClubProfileCommand, and clears the saved club name on success. The base constructor
 * receives the club id with true, where the join and demote commands pass false.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class DeleteClubAndCloseProfileCommand : UpdateClubProfileCommand
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }

        public DeleteClubAndCloseProfileCommand(string clubId) : base(clubId, true)
        {
        }

        protected override IEnumerator<ClubResponseResult> UpdateClub()
        {
            // DeleteClub takes no id; its result is returned unchanged, failures included.
            return ClubsService.DeleteClub()
                .ContinueWith(result =>
                {
                    if (result == ClubResponseResult.Success)
                    {
                        GameStateService.Save(() =>
                        {
                            PlayerProfileStateService.UpdateClubName(string.Empty);
                        });
                    }

                    return result;
                });
        }
    }
}
