/*
 * Builds the signed requests for the club service under /social/v2/clubs. They cover creating,
 * editing, reading, browsing, joining, leaving and deleting clubs, changing member tiers, and
 * listing, creating and deleting invitations. Each static method fills in the HTTP method, path,
 * user context and timeout, plus a body where the endpoint needs one. Every request sets
 * UseSignature and SendAsBytes to true. The methods keep no state and send nothing; they only
 * return the request object.
 */
using Alsanor.Core.Network;
using Alsanor.Foundation.Json;
using Alsanor.Logging;
using UnityEngine.Scripting;
using Alsanor.Services.Authentication;
using System.Collections.Generic;
using Alsanor.Clubs;

namespace Alsanor.Core.Network
{
	public partial class SbsRequestFactory
	{
		/// <summary>
		/// Stateless group of club endpoint builders; each call returns a new SbsRequest.
		/// </summary>
		public class Clubs
		{
			/// <summary>
			/// POSTs a new club whose member limit is fixed at 15 and whose generic data is
			/// serialized along with the name, description and status.
			/// </summary>
			public static SbsRequest CreateCreateClubSbsRequest<T>(UserContext userContext, string name, string description, string status, T data, int timeout)
			{
				CreateClubRequestData<T> createClubRequestData = new CreateClubRequestData<T>
				{
					Name = name,
					Description = description,
					MaxMembers = 15,
					Members = new List<ClubMember>()
					{
						new ClubMember
						{
							// The caller is the only initial member and is given the "admin" tier.
							UserId = userContext.user_id,
							Tier = "admin"
						}
					},
					Data = data,
					Status = status
				};

				return new SbsRequest
				{
					Method = HttpMethod.POST,
					Path = "/social/v2/clubs",
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = JSON.Serialize(createClubRequestData)
				};
			}

			/// <summary>
			/// Reuses the create payload type but sets only name, description, data and status, so
			/// MaxMembers and Members keep their defaults; sent as a PUT to the club's own path.
			/// </summary>
			public static SbsRequest CreateEditClubSbsRequest<T>(UserContext userContext, string clubId, string name, string description, string status, T data, int timeout)
			{
				CreateClubRequestData<T> createClubRequestData = new CreateClubRequestData<T>
				{
					Name = name,
					Description = description,
					Data = data,
					Status = status
				};

				return new SbsRequest
				{
					Method = HttpMethod.PUT,
					Path = string.Format("/social/v2/clubs/{0}", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = JSON.Serialize(createClubRequestData)
				};
			}

			/// <summary>
			/// With no club id this overload targets the "member" path, which reads the caller's
			/// own club; GET requests carry no body.
			/// </summary>
			public static SbsRequest CreateGetClubSbsRequest(UserContext userContext, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.GET,
					Path = "/social/v2/clubs/member",
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			/// <summary>
			/// Reads one club by id; differs from the other overload only in the path.
			/// </summary>
			public static SbsRequest CreateGetClubSbsRequest(UserContext userContext, string clubId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.GET,
					Path = string.Format("/social/v2/clubs/{0}", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			/// <summary>
			/// Browsing is a POST even though it only reads, because the user ids, locale and limit
			/// travel in a JSON body built from a dictionary.
			/// </summary>
			public static SbsRequest CreateGetClubsSbsRequest(UserContext userContext, List<string> sbsUserIds, string locale, int limit, int timeout)
			{
				var body = new Dictionary<string, object>
				{
					{"sbs_user_ids", sbsUserIds},
					{"locale", locale},
					{"limit", limit}
				};

				return new SbsRequest
				{
					Method = HttpMethod.POST,
					Path = "/social/v2/clubs/browse",
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					Body = JSON.Serialize(body),
					SendAsBytes = true
				};
			}

			/// <summary>
			/// Join is a POST whose body is the empty JSON object "{}".
			/// </summary>
			public static SbsRequest CreateJoinClubSbsRequest(UserContext userContext, string clubId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.POST,
					Path = string.Format("/social/v2/clubs/{0}/join", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = "{}"
				};
			}

			/// <summary>
			/// Leaving deletes the caller's own membership, so the path uses userContext.user_id in
			/// the member slot of the remove-member endpoint.
			/// </summary>
			public static SbsRequest CreateLeaveClubSbsRequest(UserContext userContext, string clubId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.DELETE,
					Path = string.Format("/social/v2/clubs/{0}/members/{1}", clubId, userContext.user_id),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			public static SbsRequest CreateDeleteClubSbsRequest(UserContext userContext, string clubId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.DELETE,
					Path = string.Format("/social/v2/clubs/{0}", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			/// <summary>
			/// Same endpoint as leaving, but any member id can be given.
			/// </summary>
			public static SbsRequest CreateRemoveMemberSbsRequest(UserContext userContext, string clubId, string userId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.DELETE,
					Path = string.Format("/social/v2/clubs/{0}/members/{1}", clubId, userId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			/// <summary>
			/// The body is built by string concatenation, so a tier of "admin" yields
			/// {"tier":"admin"}; only the path suffix differs from the demote request.
			/// </summary>
			public static SbsRequest CreatePromoteMemberSbsRequest(UserContext userContext, string clubId, string userId, string tier, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.PUT,
					Path = string.Format("/social/v2/clubs/{0}/members/{1}/promote", clubId, userId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = "{\"tier\":\"" + tier + "\"}"
				};
			}

			/// <summary>
			/// Same shape as the promote request, with a path ending in "/demote".
			/// </summary>
			public static SbsRequest CreateDemoteMemberSbsRequest(UserContext userContext, string clubId, string userId, string tier, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.PUT,
					Path = string.Format("/social/v2/clubs/{0}/members/{1}/demote", clubId, userId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = "{\"tier\":\"" + tier + "\"}"
				};
			}

			/// <summary>
			/// Lists a club's invitations with a body-less GET.
			/// </summary>
			public static SbsRequest CreateGetInvitationsSbsRequest(UserContext userContext, string clubId, int timeout)
			{
				return new SbsRequest
				{
					Method = HttpMethod.GET,
					Path = string.Format("/social/v2/clubs/{0}/invitations", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}

			/// <summary>
			/// Reuses InvitationResponse as the payload: the invited user is the subject, the
			/// caller is the sender, and the type is "join_invitation".
			/// </summary>
			public static SbsRequest CreateCreateInvitationSbsRequest(UserContext userContext, string clubId, string userId, int timeout)
			{
				InvitationResponse invitation = new InvitationResponse
				{
					ClubId = clubId,
					SbsUserId = userId,
					SenderId = userContext.user_id,
					Type = "join_invitation",
				};

				return new SbsRequest()
				{
					Method = HttpMethod.POST,
					Path = string.Format("/social/v2/clubs/{0}/invitations", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = JSON.Serialize(invitation)
				};
			}

			/// <summary>
			/// Same endpoint and payload as an invitation, but the caller is both subject and
			/// sender and the type is "join_request".
			/// </summary>
			public static SbsRequest CreateCreateApplicationSbsRequest(UserContext userContext, string clubId, string userId, int timeout)
			{
				InvitationResponse invitation = new InvitationResponse
				{
					ClubId = clubId,
					SbsUserId = userContext.user_id,
					SenderId = userContext.user_id,
					Type = "join_request",
				};

				return new SbsRequest()
				{
					Method = HttpMethod.POST,
					Path = string.Format("/social/v2/clubs/{0}/invitations", clubId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true,
					Body = JSON.Serialize(invitation)
				};
			}

			/// <summary>
			/// Removes one invitation, addressed by club id and invitation id.
			/// </summary>
			public static SbsRequest CreateDeleteInvitationSbsRequest(UserContext userContext, string clubId, string invitationId, int timeout)
			{
				return new SbsRequest()
				{
					Method = HttpMethod.DELETE,
					Path = string.Format("/social/v2/clubs/{0}/invitations/{1}", clubId, invitationId),
					UserContext = userContext,
					UseSignature = true,
					TimeoutInSeconds = timeout,
					SendAsBytes = true
				};
			}
		}
	}
}
