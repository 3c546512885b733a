/*
 * Builds an around-me leaderboard query that is always bound to the PLAYER_GAMES_LOST board, and
 * maps the reply to a typed response. The constructor gives the base class the request type name
 * and stores the board's short code. Each optional setter adds one field to the shared request
 * object and returns this for chaining. BuildResponse then wraps the raw GSObject as
 * AroundMeLeaderboardResponse_PLAYER_GAMES_LOST, whose entries expose a SUM_COUNT value.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class AroundMeLeaderboardRequest_PLAYER_GAMES_LOST : GSTypedRequest<AroundMeLeaderboardRequest_PLAYER_GAMES_LOST, AroundMeLeaderboardResponse_PLAYER_GAMES_LOST>
	{
		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST() : 
				base("AroundMeLeaderboardRequest")
		{
			// The board is fixed at construction and there is no setter to change it.
			request.AddString("leaderboardShortCode", "PLAYER_GAMES_LOST");
		}
		
		/// <summary>
		/// This override ties the reply to the PLAYER_GAMES_LOST response class, so callers can
		/// read SUM_COUNT without casting.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_PLAYER_GAMES_LOST(response);
		}
		
		/// <summary>
		/// The value is passed as a long with no range check in this method.
		/// </summary>
		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetEntryCount( long entryCount )
		{	
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetFriendIds( System.Collections.Generic.List<string> friendIds )
		{	
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetIncludeFirst( long includeFirst )
		{	
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetIncludeLast( long includeLast )
		{	
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetSocial( bool social )
		{	
			request.AddBoolean("social", social);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetTeamIds( System.Collections.Generic.List<string> teamIds )
		{	
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public AroundMeLeaderboardRequest_PLAYER_GAMES_LOST SetTeamTypes( System.Collections.Generic.List<string> teamTypes )
		{	
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
