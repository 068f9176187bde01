/*
 * Wraps the edit request in an async command whose club id and details are fixed at construction
 * and forwarded to the clubs service.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;



namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// Sends edited club details to the server; no local state is changed here.
    /// </summary>
    public class EditClubCommand : IResultCommandAsync<ClubResponseResult>
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }

        private readonly string clubId;
        private readonly ClubCreationData creationData;

        public EditClubCommand(string clubId, ClubCreationData creationData)
        {
            this.clubId = clubId;
            this.creationData = creationData;
        }

        public IEnumerator<ClubResponseResult> Execute()
        {
            // The caller receives the service's ClubResponseResult as is, with no success check
            // here.
            return ClubsService.EditClub(clubId, creationData);
        }
    }
}
