/*
 * Builds a LeaderboardDataRequest that is bound to this leaderboard's short code, with chainable
 * setters for the optional fields. Every Set method adds one keyed value to the request data and
 * returns this. Unlike the around-me request, it also accepts challengeInstanceId and offset.
 * BuildResponse turns the reply into the typed data response for this leaderboard.
 */
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS : GSTypedRequest<LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS, LeaderboardDataResponse_PLAYER_MOST_PLAYED_MAPS>
	{
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS() : base("LeaderboardDataRequest"){
			// Sets the short code at construction, so each instance always asks for this
			// leaderboard.
			request.AddString("leaderboardShortCode", "PLAYER_MOST_PLAYED_MAPS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_PLAYER_MOST_PLAYED_MAPS(response);
		}

		/// <summary>
		/// Stores challengeInstanceId as a string field alongside the fixed short code.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		/// <summary>
		/// Writes offset as a number. Its meaning is left to the server.
		/// </summary>
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetOffset( long offset )
		{
			request.AddNumber("offset", offset);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_PLAYER_MOST_PLAYED_MAPS SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
