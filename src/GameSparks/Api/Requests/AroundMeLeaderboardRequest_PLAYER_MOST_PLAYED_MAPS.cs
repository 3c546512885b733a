/*
 * Builds an AroundMeLeaderboardRequest that is fixed to this leaderboard's short code and paired
 * with its own typed response. Each Set method writes one field into the request data and returns
 * this for chaining. BuildResponse wraps the reply object in the matching response class, so
 * callbacks receive the typed entries.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS : GSTypedRequest<AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS, AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_MAPS>
	{
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS() : base("AroundMeLeaderboardRequest"){
			// Fixes the leaderboard here, so callers cannot pick another one through this class.
			request.AddString("leaderboardShortCode", "PLAYER_MOST_PLAYED_MAPS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_PLAYER_MOST_PLAYED_MAPS(response);
		}

		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		/// <summary>
		/// Writes includeFirst as a number field. includeLast below does the same under its own
		/// key.
		/// </summary>
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_PLAYER_MOST_PLAYED_MAPS SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
