/*
 * Builds an "AroundMeLeaderboardRequest" that is fixed to the GUILD_ELO_RANKING leaderboard and
 * turns the reply into that leaderboard's typed response. The constructor writes the short code
 * into the inherited request object. Each setter adds one more named field to that same object and
 * returns this, so calls chain in any order before the request is sent.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_GUILD_ELO_RANKING : GSTypedRequest<AroundMeLeaderboardRequest_GUILD_ELO_RANKING, AroundMeLeaderboardResponse_GUILD_ELO_RANKING>
	{
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING() : base("AroundMeLeaderboardRequest") 
		{
        	// The short code is set once here, so every instance asks for the leaderboard whose
        	// entry fields the typed response reads.
        	request.AddString("leaderboardShortCode", "GUILD_ELO_RANKING");
		}

		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			// Returning this allows chaining, e.g. new
			// AroundMeLeaderboardRequest_GUILD_ELO_RANKING().SetEntryCount(5).SetSocial(true).
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetFriendIds(List<string> friendIds)
		{
			// The list is handed to AddStringList as given.
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_GUILD_ELO_RANKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
		/// <summary>
		/// Wraps the raw reply so callers read GUILD_ELO_RANKING entries through typed properties
		/// instead of raw objects.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new AroundMeLeaderboardResponse_GUILD_ELO_RANKING(response);
		}
	}
}
