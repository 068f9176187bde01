/*
 * Exposes each club and invitation call of the remote service as a coroutine-style enumerator.
 * Each method builds a request through SbsRequestFactory.Clubs, stamped with the current user
 * context from the authentication object, and hands it to the networking layer. A parse step
 * chained with ContinueWith then turns the raw response into a typed club, invitation or result
 * code. Beyond the two injected dependencies no state is kept between calls, so the methods can be
 * called in any order. The metadata type parameter is carried unchanged into requests and parsed
 * responses.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Alsanor.Core;
using Alsanor.Core.Extensions;
using Alsanor.Core.Network;
using Alsanor.Services.Authentication;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Clubs
{
    /// <summary>
    /// Clubs service.
    /// </summary>
    public class ClubsService<TClubMetaData>
    {
        /// <summary>
        /// Default timeout for every method, in seconds as the trailing note says; it is passed to
        /// the request factory, not enforced here.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 15; //seconds

        private readonly ISbsNetworking _networking;
        private readonly SbsAuthentication _authentication;

        /// <summary>
        /// The constructor only stores its dependencies and does no network work.
        /// </summary>
        public ClubsService(ISbsNetworking networking, SbsAuthentication authentication)
        {
            _networking = networking;
            _authentication = authentication;
        }

        /// <summary>
        /// The user context is read when this method is called, not when the returned enumerator
        /// runs, so the request is fixed to the identity of that moment.
        /// </summary>
        public IEnumerator<ClubResponse<TClubMetaData>> CreateClub(string name, string description, string status, TClubMetaData content, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateCreateClubSbsRequest(_authentication.GetUserContext(),
                name,
                description,
                status,
                content,
                timeout);

            // The parser receives the request as well as the response; the same parser also serves
            // EditClub and GetClub.
            return _networking.Send(request)
			                  .ContinueWith(response => response.ParseClubCreatedResponse<TClubMetaData>(request));
        }

        /// <summary>
        /// Takes the same fields as CreateClub plus the target club id, and reuses the create
        /// parser, so its result has the same type as CreateClub's.
        /// </summary>
        public IEnumerator<ClubResponse<TClubMetaData>> EditClub(string clubId, string name, string description, string status, TClubMetaData content, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateEditClubSbsRequest(_authentication.GetUserContext(),
                clubId,
	            name,
                description,
                status,
                content,
                timeout);

            return _networking.Send(request)
                              .ContinueWith(response => response.ParseClubCreatedResponse<TClubMetaData>(request));
        }
        /// <summary>
        /// limit and locale are forwarded to the request factory as given; unlike the other
        /// parsers, ParseGetClubsResponse is not handed the request.
        /// </summary>
        public IEnumerator<List<ClubResponse<TClubMetaData>>> GetClubs(List<string> sbsIds, string locale, int limit, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs
			                               .CreateGetClubsSbsRequest(_authentication.GetUserContext(),
			                                                         sbsIds,
			                                                         locale,
			                                                         limit,
			                                                         timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseGetClubsResponse<TClubMetaData>());
        }

        /// <summary>
        /// Fetches one club by id and reuses the create parser.
        /// </summary>
        public IEnumerator<ClubResponse<TClubMetaData>> GetClub(string clubId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateGetClubSbsRequest(_authentication.GetUserContext(), clubId, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseClubCreatedResponse<TClubMetaData>(request));
        }

        /// <summary>
        /// Uses the CreateGetClubSbsRequest overload without a club id, so the club is chosen from
        /// the user context alone; a dedicated parser unwraps the reply into a single club.
        /// </summary>
        public IEnumerator<ClubResponse<TClubMetaData>> GetPlayersClub(int timeout = DEFAULT_TIMEOUT)
        {

            var request = SbsRequestFactory.Clubs.CreateGetClubSbsRequest(_authentication.GetUserContext(), timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParsePlayersClubResponse<TClubMetaData>(request));

        }

        /// <summary>
        /// Joining returns the club itself, parsed by its own join parser.
        /// </summary>
        public IEnumerator<ClubResponse<TClubMetaData>> JoinClub(string clubId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateJoinClubSbsRequest(_authentication.GetUserContext(), clubId, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseJoinClubResponse<TClubMetaData>(request));
        }

        /// <summary>
        /// Leaving yields only a result code, not the club.
        /// </summary>
        public IEnumerator<ClubResponseResult> LeaveClub(string clubId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateLeaveClubSbsRequest(_authentication.GetUserContext(), clubId, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseLeaveClubResponse(request));
        }

        /// <summary>
        /// Like LeaveClub, yields only a result code.
        /// </summary>
        public IEnumerator<ClubResponseResult> DeleteClub(string clubId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateDeleteClubSbsRequest(_authentication.GetUserContext(), clubId, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseDeleteClubResponse(request));
        }

        /// <summary>
        /// RemoveMember, PromoteMember and DemoteMember share ParseUpdateMemberResponse, so each
        /// yields only a result code.
        /// </summary>
        public IEnumerator<ClubResponseResult> RemoveMember(string clubId, string userId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateRemoveMemberSbsRequest(_authentication.GetUserContext(), clubId, userId, timeout);
            
            return _networking.Send(request).ContinueWith(
                response => response.ParseUpdateMemberResponse(request));
        }

        /// <summary>
        /// The tier string is sent as given; this layer does not check it against known tiers.
        /// </summary>
        public IEnumerator<ClubResponseResult> PromoteMember(string clubId, string userId, string tier, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreatePromoteMemberSbsRequest(_authentication.GetUserContext(), clubId, userId, tier, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseUpdateMemberResponse(request));
        }

        public IEnumerator<ClubResponseResult> DemoteMember(string clubId, string userId, string tier, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateDemoteMemberSbsRequest(_authentication.GetUserContext(), clubId, userId, tier, timeout);

            return _networking.Send(request).ContinueWith(
                response => response.ParseUpdateMemberResponse(request));
        }

        /// <summary>
        /// Lists the invitations for one club.
        /// </summary>
        public IEnumerator<List<InvitationResponse>> GetInvitations(string clubId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateGetInvitationsSbsRequest(_authentication.GetUserContext(), clubId, timeout);

            return _networking.Send(request).ContinueWith(
                    response => response.ParseInvitationsResponse(request));
        }

        /// <summary>
        /// sbsUserId is the user being invited.
        /// </summary>
        public IEnumerator<InvitationResponse> CreateInvitation(string clubId, string sbsUserId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateCreateInvitationSbsRequest(_authentication.GetUserContext(), clubId, sbsUserId, timeout);

            return _networking.Send(request).ContinueWith(
                    response => response.ParseCreateInvitationResponse(request));
        }

        /// <summary>
        /// Removal yields the invitation object from the delete parser rather than a bare result
        /// code.
        /// </summary>
        public IEnumerator<InvitationResponse> DeleteInvitation(string clubId, string invitationId, int timeout = DEFAULT_TIMEOUT)
        {
            var request = SbsRequestFactory.Clubs.CreateDeleteInvitationSbsRequest(_authentication.GetUserContext(), clubId, invitationId, timeout);

            return _networking.Send(request).ContinueWith(
                    response => response.ParseDeleteInvitationResponse(request));
        }
    }
}
