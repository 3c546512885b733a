/*
 * Sends a "LogChallengeEventRequest" with eventKey TOURNAMENT_GET_DETAILS, carrying TOURNAMENT_ID
 * and LANGUAGE strings and a challenge instance id. Each setter adds one field to the inherited
 * request object and returns this. The reply comes back as the general LogChallengeEventResponse,
 * with no event-specific typed accessors.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TOURNAMENT_GET_DETAILS : GSTypedRequest<LogChallengeEventRequest_TOURNAMENT_GET_DETAILS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TOURNAMENT_GET_DETAILS() : base("LogChallengeEventRequest") 
		{
        	// Fixed event key, so only the tournament id, language and challenge id vary.
        	request.AddString("eventKey", "TOURNAMENT_GET_DETAILS");
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_DETAILS SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_DETAILS Set_TOURNAMENT_ID( string value )
        {
            request.AddString( "TOURNAMENT_ID", value );
            // Returns this so that, e.g., .Set_TOURNAMENT_ID(id).Set_LANGUAGE(lang) can chain.
            return this;
        }
		public LogChallengeEventRequest_TOURNAMENT_GET_DETAILS Set_LANGUAGE( string value )
        {
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the shared response type, so any event-specific data has to be read from the
			// raw reply.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
