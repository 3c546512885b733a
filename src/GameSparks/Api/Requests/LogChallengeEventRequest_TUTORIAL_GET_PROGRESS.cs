/*
 * Sends a "LogChallengeEventRequest" with eventKey TUTORIAL_GET_PROGRESS, carrying an EXPANSIONS
 * object and a challenge instance id. Setters add fields to the inherited request object and chain
 * by returning this. The reply is wrapped in the general LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TUTORIAL_GET_PROGRESS : GSTypedRequest<LogChallengeEventRequest_TUTORIAL_GET_PROGRESS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TUTORIAL_GET_PROGRESS() : base("LogChallengeEventRequest") 
		{
        	// The event key is fixed here, so only the expansions object and challenge id vary.
        	request.AddString("eventKey", "TUTORIAL_GET_PROGRESS");
		}

		public LogChallengeEventRequest_TUTORIAL_GET_PROGRESS SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TUTORIAL_GET_PROGRESS Set_EXPANSIONS( GSData value )
        {
            // Nests the given GSData object whole under EXPANSIONS.
            request.AddObject( "EXPANSIONS", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Uses the shared response type, with no typed accessors for progress.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
