/*
 * Asks the clubs service to create a club. On success it records the club name in the player
 * profile and deducts the creation cost. Both changes go inside one Save callback, followed by a
 * forced save of the game state. Any other result leaves local state untouched, and the service's
 * result is yielded either way.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class CreateClubCommand : IResultCommandAsync<ClubResponseResult>
    {
        private readonly ClubCreationData creationData;
        private readonly CostConfig creationCost;

        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }
        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        public CreateClubCommand(ClubCreationData creationData, CostConfig creationCost)
        {
            this.creationData = creationData;
            this.creationCost = creationCost;
        }

        public IEnumerator<ClubResponseResult> Execute()
        {
            return ClubsService.CreateClub(creationData)
                .ContinueWith(club =>
                {
                    if (club.Result == ClubResponseResult.Success)
                    {
                        GameStateService.Save(() =>
                        {
                            PlayerProfileStateService.UpdateClubName(club.Name);
                            // The cost is taken only after the server reports success, so a failed
                            // creation costs nothing.
                            CurrencyStateService.RemoveCurrency(creationCost);
                        });
                        GameStateService.ForceSaveGameState();
                    }

                    return club.Result;

                });
        }
    }
}
