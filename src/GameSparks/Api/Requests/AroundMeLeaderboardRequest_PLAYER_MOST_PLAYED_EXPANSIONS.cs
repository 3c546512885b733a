/*
 * Builds an AroundMeLeaderboardRequest that is fixed to one leaderboard short code and typed to
 * its own response class. The constructor sets the request kind and short code. Each Set method
 * writes one field into the underlying request data and returns this, so calls chain as in new
 * X().SetEntryCount(10).SetSocial(true). When the reply arrives, BuildResponse wraps the raw
 * object in the matching typed response.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS : GSTypedRequest<AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS, AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_EXPANSIONS>
	{
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS() : base("AroundMeLeaderboardRequest"){
			// Sets the short code in the constructor so every instance targets this leaderboard
			// without the caller naming it.
			request.AddString("leaderboardShortCode", "PLAYER_MOST_PLAYED_EXPANSIONS");
		}
		
		/// <summary>
		/// Chooses which typed response class wraps the server reply.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_EXPANSIONS(response);
		}

		/// <summary>
		/// Writes the value as a number field. Calling it again passes the same key to AddNumber.
		/// </summary>
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		/// <summary>
		/// Stored as a boolean field named social.
		/// </summary>
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
