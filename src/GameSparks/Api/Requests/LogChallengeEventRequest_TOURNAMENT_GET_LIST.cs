/*
 * Sends a "LogChallengeEventRequest" with eventKey TOURNAMENT_GET_LIST, taking a LANGUAGE string
 * and a challenge instance id. Chained setters add fields to the inherited request object before
 * sending. The reply is wrapped in the general LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TOURNAMENT_GET_LIST : GSTypedRequest<LogChallengeEventRequest_TOURNAMENT_GET_LIST, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TOURNAMENT_GET_LIST() : base("LogChallengeEventRequest") 
		{
        	// Sets the fixed event key, so callers provide only the language and challenge id.
        	request.AddString("eventKey", "TOURNAMENT_GET_LIST");
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_LIST SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_LIST Set_LANGUAGE( string value )
        {
            // The value is stored under the LANGUAGE attribute key.
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast yields null when the reply is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
