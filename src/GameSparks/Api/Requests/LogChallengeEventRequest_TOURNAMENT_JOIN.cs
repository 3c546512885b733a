/*
 * Sends a "LogChallengeEventRequest" with eventKey TOURNAMENT_JOIN, carrying TOURNAMENT_ID and
 * LANGUAGE strings and a challenge instance id. Setters add fields to the inherited request object
 * and return this, so they chain in any order. The reply is wrapped in the general
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TOURNAMENT_JOIN : GSTypedRequest<LogChallengeEventRequest_TOURNAMENT_JOIN, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TOURNAMENT_JOIN() : base("LogChallengeEventRequest") 
		{
        	// The event key is fixed here, so callers only name the tournament and language.
        	request.AddString("eventKey", "TOURNAMENT_JOIN");
		}

		public LogChallengeEventRequest_TOURNAMENT_JOIN SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TOURNAMENT_JOIN Set_TOURNAMENT_ID( string value )
        {
            // The tournament id is sent as a string under TOURNAMENT_ID.
            request.AddString( "TOURNAMENT_ID", value );
            return this;
        }
		public LogChallengeEventRequest_TOURNAMENT_JOIN Set_LANGUAGE( string value )
        {
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast passes null on when the reply object is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
