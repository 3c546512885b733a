/*
 * Builds a plain leaderboard data query that is always bound to the PLAYER_MOST_PLAYED_EXPANSIONS
 * board, and maps the reply to its typed response. The constructor passes the
 * LeaderboardDataRequest type name to the base class and stores the board's short code. The
 * optional setters each add one field to the shared request object and return this, so they chain
 * in any order before the request is sent. BuildResponse wraps the raw GSObject as
 * LeaderboardDataResponse_PLAYER_MOST_PLAYED_EXPANSIONS.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS : GSTypedRequest<LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS, LeaderboardDataResponse_PLAYER_MOST_PLAYED_EXPANSIONS>
	{
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS() : 
				base("LeaderboardDataRequest")
		{
			// The board is fixed at construction; no setter can redirect the query to another
			// leaderboard.
			request.AddString("leaderboardShortCode", "PLAYER_MOST_PLAYED_EXPANSIONS");
		}
		
		/// <summary>
		/// The base class calls this to get the concrete response type for this board.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_PLAYER_MOST_PLAYED_EXPANSIONS(response);
		}
		
		/// <summary>
		/// The id is written as a string field; this method does not check it for null or
		/// emptiness.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetChallengeInstanceId( string challengeInstanceId )
		{	
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// The value is a long with no range check in this method.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetEntryCount( long entryCount )
		{	
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetFriendIds( System.Collections.Generic.List<string> friendIds )
		{	
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetIncludeFirst( long includeFirst )
		{	
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetIncludeLast( long includeLast )
		{	
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// The offset is available on data requests only, not on the around-me requests. It is
		/// passed through as a long.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetOffset( long offset )
		{	
			request.AddNumber("offset", offset);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetSocial( bool social )
		{	
			request.AddBoolean("social", social);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetTeamIds( System.Collections.Generic.List<string> teamIds )
		{	
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_EXPANSIONS SetTeamTypes( System.Collections.Generic.List<string> teamTypes )
		{	
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
