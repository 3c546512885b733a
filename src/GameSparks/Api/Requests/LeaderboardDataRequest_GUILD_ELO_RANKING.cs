/*
 * Builds a "LeaderboardDataRequest" that is fixed to the GUILD_ELO_RANKING leaderboard and returns
 * its reply as the matching typed response. The constructor stores the short code in the inherited
 * request object. Each chained setter adds one named field to that object, which is sent as the
 * request body. It differs from the around-me variant by also offering an offset and a challenge
 * instance id.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_GUILD_ELO_RANKING : GSTypedRequest<LeaderboardDataRequest_GUILD_ELO_RANKING, LeaderboardDataResponse_GUILD_ELO_RANKING>
	{
		public LeaderboardDataRequest_GUILD_ELO_RANKING() : base("LeaderboardDataRequest") 
		{
        	// Fixed at construction, so callers only add paging and filter fields.
        	request.AddString("leaderboardShortCode", "GUILD_ELO_RANKING");
		}

		public LeaderboardDataRequest_GUILD_ELO_RANKING SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			// Every setter returns this, so a query can be built in one expression.
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetOffset(long offset)
		{
			// The offset goes out as a plain number, together with entryCount if that is also set.
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_GUILD_ELO_RANKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
		/// <summary>
		/// Maps the reply onto the GUILD_ELO_RANKING response, whose entries expose that
		/// leaderboard's extra columns.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LeaderboardDataResponse_GUILD_ELO_RANKING(response);
		}
	}
}
