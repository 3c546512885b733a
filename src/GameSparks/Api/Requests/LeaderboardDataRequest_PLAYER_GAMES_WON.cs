/*
 * Builds a plain leaderboard data query that is always bound to the PLAYER_GAMES_WON board. The
 * constructor gives the base class the LeaderboardDataRequest type name and stores the board's
 * short code. Each setter writes one field into the shared request object and returns this, so the
 * calls chain. The setters include the challenge-instance and offset fields that the around-me
 * requests lack. BuildResponse wraps the reply as LeaderboardDataResponse_PLAYER_GAMES_WON, whose
 * entries read SUM_COUNT.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class LeaderboardDataRequest_PLAYER_GAMES_WON : GSTypedRequest<LeaderboardDataRequest_PLAYER_GAMES_WON, LeaderboardDataResponse_PLAYER_GAMES_WON>
	{
		public LeaderboardDataRequest_PLAYER_GAMES_WON() : 
				base("LeaderboardDataRequest")
		{
			// The board cannot be changed after construction, because no setter writes
			// leaderboardShortCode.
			request.AddString("leaderboardShortCode", "PLAYER_GAMES_WON");
		}
		
		/// <summary>
		/// This ties the reply to the PLAYER_GAMES_WON data response, so typed entries are
		/// available without a cast.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_PLAYER_GAMES_WON(response);
		}
		
		/// <summary>
		/// The id is written as a string field; this method does not check it.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_GAMES_WON SetChallengeInstanceId( string challengeInstanceId )
		{	
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetEntryCount( long entryCount )
		{	
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetFriendIds( System.Collections.Generic.List<string> friendIds )
		{	
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetIncludeFirst( long includeFirst )
		{	
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetIncludeLast( long includeLast )
		{	
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// The offset is a long with no range check in this method.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_GAMES_WON SetOffset( long offset )
		{	
			request.AddNumber("offset", offset);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetSocial( bool social )
		{	
			request.AddBoolean("social", social);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetTeamIds( System.Collections.Generic.List<string> teamIds )
		{	
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public LeaderboardDataRequest_PLAYER_GAMES_WON SetTeamTypes( System.Collections.Generic.List<string> teamTypes )
		{	
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
