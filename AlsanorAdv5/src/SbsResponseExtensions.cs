/*
 * Turns SbsResponse status codes and bodies into club results for the game. Each parser starts
 * from a failure default: a placeholder club marked Failure, a Failure result, an empty list or a
 * blank invitation. On a success status it replaces that default by deserializing BodyString. It
 * maps certain error codes to specific ClubResponseResult values, and for any other code it logs a
 * warning with the request's method and path and returns the default. The methods share no state.
 */
using System.Collections.Generic;
using System.Net;
using Alsanor.Clubs;
using Alsanor.Core.Network;
using Alsanor.Logging;
using Alsanor.Foundation.Json;
using UnityEngine;

public static class SbsResponseExtensions
{
	/// <summary>
	/// Placeholder returned whenever nothing is parsed, so callers get a non-null club whose Result
	/// is Failure.
	/// </summary>
	private static ClubResponse<TClubMetaData> EmptyClub<TClubMetaData>()
	{
		return new ClubResponse<TClubMetaData>
		{
			Result = ClubResponseResult.Failure
		};
	}

	public static ClubResponse<TClubMetaData> ParseClubCreatedResponse<TClubMetaData>(this SbsResponse response, SbsRequest request)
	{
		ClubResponse<TClubMetaData> club = EmptyClub<TClubMetaData>();

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.Created:
				// Result is assigned after deserializing, so a 200 or 201 is always reported as
				// Success whatever the body holds.
				club = JSON.Deserialize<ClubResponse<TClubMetaData>>(response.BodyString);
				club.Result = ClubResponseResult.Success;
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return club;
	}

	public static ClubResponse<TClubMetaData> ParseJoinClubResponse<TClubMetaData>(this SbsResponse response, SbsRequest request)
	{
		ClubResponse<TClubMetaData> club = EmptyClub<TClubMetaData>();

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			// A 204 No Content has no body, so the placeholder is kept and marked as a success.
			case HttpStatusCode.NoContent:
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					club = JSON.Deserialize<ClubResponse<TClubMetaData>>(response.BodyString);
				}
				club.Result = ClubResponseResult.Success;
				break;
			// A 403 keeps the placeholder and reports only JoinPermissionDenied.
			case HttpStatusCode.Forbidden:
				club.Result = ClubResponseResult.JoinPermissionDenied;
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return club;
	}

	/// <summary>
	/// Returns only the outcome; any response body is ignored.
	/// </summary>
	public static ClubResponseResult ParseLeaveClubResponse(this SbsResponse response, SbsRequest request)
	{
		var result = ClubResponseResult.Failure;

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.NoContent:
				result = ClubResponseResult.Success;
				break;
			case HttpStatusCode.Forbidden:
				result = ClubResponseResult.LeavePermissionDenied;
				break;
			case HttpStatusCode.NotFound:
				result = ClubResponseResult.PlayersClubNotFound; //404 means that the player is not in a club
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return result;
	}

	/// <summary>
	/// Same mapping as leaving a club, except that a 403 becomes DeletePermissionDenied.
	/// </summary>
	public static ClubResponseResult ParseDeleteClubResponse(this SbsResponse response, SbsRequest request)
	{
		var result = ClubResponseResult.Failure;

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.NoContent:
				result = ClubResponseResult.Success;
				break;
			case HttpStatusCode.Forbidden:
				result = ClubResponseResult.DeletePermissionDenied;
				break;
			case HttpStatusCode.NotFound:
				result = ClubResponseResult.PlayersClubNotFound; //404 means that the player is not in a club
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return result;
	}

	/// <summary>
	/// Same shape as the leave parser, but a 403 becomes UpdateMemberPermissionDenied and a 404
	/// becomes ClubOrMemberNotFound.
	/// </summary>
	public static ClubResponseResult ParseUpdateMemberResponse(this SbsResponse response, SbsRequest request)
	{
		var result = ClubResponseResult.Failure;

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.NoContent:
				result = ClubResponseResult.Success;
				break;
			case HttpStatusCode.Forbidden:
				result = ClubResponseResult.UpdateMemberPermissionDenied;
				break;
			case HttpStatusCode.NotFound:
				result = ClubResponseResult.ClubOrMemberNotFound; //404 means the member or player's club is not found
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return result;
	}

	public static ClubResponse<TClubMetaData> ParsePlayersClubResponse<TClubMetaData>(this SbsResponse response, SbsRequest request)
	{
		ClubResponse<TClubMetaData> club = EmptyClub<TClubMetaData>();

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.Created:
				// The body wraps the club in a PlayersClubResponse, so the inner Club is unwrapped
				// and its Result is set.
				PlayersClubResponse<TClubMetaData> playersClub = JSON.Deserialize<PlayersClubResponse<TClubMetaData>>(response.BodyString);
				club = playersClub.Club;
				club.Result = ClubResponseResult.Success;
				break;
			case HttpStatusCode.NotFound:
				club.Result = ClubResponseResult.PlayersClubNotFound; //404 means that the player is not in a club
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return club;
	}

	/// <summary>
	/// Takes no request, so the warning text is fixed; on failure it returns an empty list rather
	/// than null.
	/// </summary>
	public static List<ClubResponse<TClubMetaData>> ParseGetClubsResponse<TClubMetaData>(this SbsResponse response)
	{
		var clubs = new List<ClubResponse<TClubMetaData>>();

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.Created:
				// The deserialized clubs get no Result here, unlike the single-club parsers.
				clubs = JSON.Deserialize<List<ClubResponse<TClubMetaData>>>(response.BodyString);
				break;
			default:
				Log.Warn("error requesting GET /social/v2/clubs/browse : " + response.StatusCode);
				break;
		}

		return clubs;
	}

	public static List<InvitationResponse> ParseInvitationsResponse(this SbsResponse response, SbsRequest request)
	{
		var invitations = new List<InvitationResponse>();

		switch (response.StatusCode)
		{
			// Only 200 counts as success here; a 201 falls through to the warning.
			case HttpStatusCode.OK:
				invitations = JSON.Deserialize<List<InvitationResponse>>(response.BodyString);
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return invitations;
	}

	/// <summary>
	/// On success the invitation is taken as deserialized, and Result is not set here; 400, 403 and
	/// 404 each map to a specific reason on a blank invitation.
	/// </summary>
	public static InvitationResponse ParseCreateInvitationResponse(this SbsResponse response, SbsRequest request)
	{
		InvitationResponse invitation = new InvitationResponse();

		switch (response.StatusCode)
		{
			case HttpStatusCode.OK:
			case HttpStatusCode.Created:
				invitation = JSON.Deserialize<InvitationResponse>(response.BodyString);
				break;
			case HttpStatusCode.BadRequest:
				invitation.Result = ClubResponseResult.InviteAlreadySentToMember;
				break;
			case HttpStatusCode.Forbidden:
				invitation.Result = ClubResponseResult.ClubClosedOrMemberAlreadyPartOfOtherClub;
				break;
			case HttpStatusCode.NotFound:
				invitation.Result = ClubResponseResult.ClubOrMemberNotFound;
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return invitation;
	}

	public static InvitationResponse ParseDeleteInvitationResponse(this SbsResponse response, SbsRequest request)
	{
		InvitationResponse invitation = new InvitationResponse();

		switch (response.StatusCode)
		{
			// Any status other than 200 or 201 returns a blank invitation and logs a warning.
			case HttpStatusCode.Created:
			case HttpStatusCode.OK:
				invitation = JSON.Deserialize<InvitationResponse>(response.BodyString);
				break;
			default:
				Log.Warn(string.Format("error requesting {0} {1} : {2}", request.Method, request.Path, response.StatusCode));
				break;
		}

		return invitation;
	}
}
