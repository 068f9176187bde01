/*
 * Game-side layer over the generic clubs service with ClubDetailMetadata, turning server replies
 * into ClubDetail objects and remembering the id of the player's own club. Init must run before
 * any other method, since it creates the inner service. Create, join and the player's-club lookup
 * refresh the remembered id, leave and delete clear it on success, and IsPlayersClub reads it. The
 * remaining calls pass straight through, with promotion, demotion and presidency transfer mapped
 * to fixed tier strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Clubs;
using Alsanor.Coroutines;
using Alsanor.Services;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class ClubsService
    {
        /// <summary>
        /// Passed to GetClubs as the result limit when browsing clubs.
        /// </summary>
        private const int ClubBrowserLimit = 50;
        /// <summary>
        /// Only GetClubsWithUsers and GetClub pass this; the other calls fall back to the inner
        /// service's default timeout.
        /// </summary>
        private const int Timeout = 10;

        /// <summary>
        /// Null until Init runs.
        /// </summary>
        private ClubsService<ClubDetailMetadata> service;
        /// <summary>
        /// Empty at first; set from create, join and the player's-club lookup, and reset to None
        /// after a successful leave or delete.
        /// </summary>
        private OptionalResult<string> playersClubId;

        public void Init()
        {
            service =
                new ClubsService<ClubDetailMetadata>(SBS.Networking, SBS.Authentication);
        }

        /// <summary>
        /// Uses the inner default timeout; on an Ok result the new club becomes the remembered
        /// player's club.
        /// </summary>
        public IEnumerator<ClubDetail> CreateClub(ClubCreationData creationData)
        {
            return service.CreateClub(creationData.Name, creationData.Description,
                             creationData.Status, creationData.Metadata).ContinueWith(
                                 response => UpdatePlayersClub(response));
        }

        /// <summary>
        /// Yields only the result code and leaves the remembered club id untouched.
        /// </summary>
        public IEnumerator<ClubResponseResult> EditClub(string clubId,
                                                        ClubCreationData creationData)
        {
            return service.EditClub(clubId, creationData.Name, creationData.Description,
                                    creationData.Status, creationData.Metadata).ContinueWith(
                response => response.Result);
        }

        /// <summary>
        /// Only an Ok result records the club id and yields a value; any other result gives None
        /// and leaves the remembered id as it was.
        /// </summary>
        public IEnumerator<OptionalResult<ClubDetail>> GetPlayersClub()
        {
            return service.GetPlayersClub().ContinueWith(response => response.Result==ClubResponseResult.Ok ? 
                                                             OptionalResult.Create(UpdatePlayersClub(response))
                                                             : OptionalResult.None);
        }

        /// <summary>
        /// Each returned club is turned into a ClubDetail, keeping the server's order.
        /// </summary>
        public IEnumerator<List<ClubDetail>> GetClubsWithUsers(List<string> sbsIds,
                                                               string locale)
        {
            return service.GetClubs(sbsIds, locale, ClubBrowserLimit, Timeout)
                          .ContinueWith(clubs => clubs.Select(CreateClubDetail).ToList());
        }

        public IEnumerator<ClubDetail> GetClub(string clubId)
        {
            return
                service.GetClub(clubId, Timeout)
                       .ContinueWith(CreateClubDetail);
        }

        /// <summary>
        /// On Ok the joined club becomes the player's club; a failed join also replaces the
        /// remembered id, with an empty string.
        /// </summary>
        public IEnumerator<ClubDetail> JoinClub(string clubId)
        {
            return service.JoinClub(clubId).ContinueWith(
                response => UpdatePlayersClub(response));
        }

        /// <summary>
        /// Needs a remembered id from an earlier create, join or GetPlayersClub; the id is cleared
        /// only when the server answers Ok.
        /// </summary>
        public IEnumerator<ClubResponseResult> LeaveClub()
        {
            return service.LeaveClub(playersClubId.Value).ContinueWith(result =>
                                                                {
                                                                    if(result==ClubResponseResult.Ok)
                                                                    {
                                                                        playersClubId =
                                                                            OptionalResult<string>.None;
                                                                    }
                                                                    return result;
                                                                });
        }

        /// <summary>
        /// Acts on the remembered club like LeaveClub and clears the id only on an Ok result.
        /// </summary>
        public IEnumerator<ClubResponseResult> DeleteClub()
        {
            return service.DeleteClub(playersClubId.Value).ContinueWith(result =>
                                                                 {
                                                                     if(result==ClubResponseResult.Ok)
                                                                     {
                                                                         playersClubId =
                                                                            OptionalResult<string>.None;
                                                                     }
                                                                     return result;
                                                                 });
        }

        public IEnumerator<ClubResponseResult> RemoveMember(string clubId,
                                                            string userId)
        {
            return service.RemoveMember(clubId, userId);
        }

        /// <summary>
        /// Officer here means the moderator tier.
        /// </summary>
        public IEnumerator<ClubResponseResult> PromoteMemberToOfficer(string clubId,
                                                                      string userId)
        {
            return service.PromoteMember(clubId, userId, ClubMemberTier.moderator);
        }

        public IEnumerator<ClubResponseResult> DemoteOfficerToMember(string clubId,
                                                                     string userId)
        {
            return service.DemoteMember(clubId, userId, ClubMemberTier.member);
        }

        /// <summary>
        /// Transferring presidency is a promotion of the target to the admin tier; nothing here
        /// changes the caller's own tier.
        /// </summary>
        public IEnumerator<ClubResponseResult> TransferPresidency(string clubId,
                                                                  string userId)
        {
            return service.PromoteMember(clubId, userId, ClubMemberTier.admin);
        }
        
        public IEnumerator<List<InvitationResponse>> GetInvitations(string clubId)
        {
            return service.GetInvitations(clubId);
        }

        public IEnumerator<InvitationResponse> CreateInvitation(string clubId, string sbsUserId)
        {
            return service.CreateInvitation(clubId, sbsUserId);
        }

        public IEnumerator<InvitationResponse> DeleteInvitation(string clubId, string invitationId)
        {
            return service.DeleteInvitation(clubId, invitationId);
        }

        /// <summary>
        /// False when no id is remembered; otherwise compares the remembered id with the club's id.
        /// </summary>
        public bool IsPlayersClub(ClubDetail club)
        {
            return playersClubId.HasValue && playersClubId.Value == club.Id;
        }

        private static ClubDetail CreateClubDetail(
            ClubResponse<ClubDetailMetadata> clubResponse)
        {
            return new ClubDetail(clubResponse);
        }

        /// <summary>
        /// A ClubDetail is built and returned whether or not the call succeeded; only the
        /// remembered id depends on the result.
        /// </summary>
        private ClubDetail UpdatePlayersClub(ClubResponse<ClubDetailMetadata> response)
        {
            var club = CreateClubDetail(response);
            if(response.Result==ClubResponseResult.Ok)
            {
                playersClubId = club.Id;
            }
            else
            {
                playersClubId = string.Empty;
            }
            return club;
        }
    }
}
