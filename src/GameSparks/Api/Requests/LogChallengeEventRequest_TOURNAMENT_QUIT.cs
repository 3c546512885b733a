/*
 * Sends a "LogChallengeEventRequest" with eventKey TOURNAMENT_QUIT, carrying TOURNAMENT_ID and
 * LANGUAGE strings and a challenge instance id. Each chained setter adds a field to the inherited
 * request object before sending. The reply is wrapped in the general LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TOURNAMENT_QUIT : GSTypedRequest<LogChallengeEventRequest_TOURNAMENT_QUIT, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TOURNAMENT_QUIT() : base("LogChallengeEventRequest") 
		{
        	// Fixed event key, so this class can only log a quit event.
        	request.AddString("eventKey", "TOURNAMENT_QUIT");
		}

		public LogChallengeEventRequest_TOURNAMENT_QUIT SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TOURNAMENT_QUIT Set_TOURNAMENT_ID( string value )
        {
            // The tournament id is sent as a string under TOURNAMENT_ID, with the same key as the
            // join event.
            request.AddString( "TOURNAMENT_ID", value );
            return this;
        }
		public LogChallengeEventRequest_TOURNAMENT_QUIT Set_LANGUAGE( string value )
        {
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the shared response type, so the result is read from the untyped reply.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
