/*
 * Builds a "LeaderboardDataRequest" that is fixed to the PLAYER_GAMES_LOST leaderboard and returns
 * the reply as that leaderboard's typed response. The constructor writes the short code into the
 * inherited request object. Chained setters add paging, filter and social fields to the same
 * object before it is sent. The fields match the GUILD_ELO_RANKING data request, and only the
 * short code and response type differ.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_PLAYER_GAMES_LOST : GSTypedRequest<LeaderboardDataRequest_PLAYER_GAMES_LOST, LeaderboardDataResponse_PLAYER_GAMES_LOST>
	{
		public LeaderboardDataRequest_PLAYER_GAMES_LOST() : base("LeaderboardDataRequest") 
		{
        	// Pins the request to this leaderboard, so no caller-supplied short code is needed.
        	request.AddString("leaderboardShortCode", "PLAYER_GAMES_LOST");
		}

		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			// Returning this lets setters chain, e.g. .SetEntryCount(20).SetOffset(40).
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetOffset(long offset)
		{
			// The offset is stored as a number next to any entryCount already added.
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_PLAYER_GAMES_LOST SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
		/// <summary>
		/// Hands the raw reply to the PLAYER_GAMES_LOST response type, so callers get its typed
		/// view.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LeaderboardDataResponse_PLAYER_GAMES_LOST(response);
		}
	}
}
