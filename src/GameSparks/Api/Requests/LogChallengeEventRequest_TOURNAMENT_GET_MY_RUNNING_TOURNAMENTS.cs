/*
 * Sends a "LogChallengeEventRequest" with eventKey TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS, taking a
 * LANGUAGE string and a challenge instance id. Each setter writes into the inherited request
 * object and returns this for chaining. The reply is returned as the general
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS : GSTypedRequest<LogChallengeEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS() : base("LogChallengeEventRequest") 
		{
        	// Fixed at construction, so the event key cannot differ between instances.
        	request.AddString("eventKey", "TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS");
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TOURNAMENT_GET_MY_RUNNING_TOURNAMENTS Set_LANGUAGE( string value )
        {
            // LANGUAGE is the only event attribute this request sets.
            request.AddString( "LANGUAGE", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// Wraps the reply in the shared response type, with no typed fields for this event.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
