/*
 * Sends a "LogChallengeEventRequest" with eventKey TICKET_UNLOCK_EXPANSION, an EXPANSION string
 * and a challenge instance id. Chained setters fill the inherited request object before it is
 * sent. The reply is wrapped in the general LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TICKET_UNLOCK_EXPANSION : GSTypedRequest<LogChallengeEventRequest_TICKET_UNLOCK_EXPANSION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TICKET_UNLOCK_EXPANSION() : base("LogChallengeEventRequest") 
		{
        	// Sets the fixed event key at construction, so callers supply only the attribute
        	// values.
        	request.AddString("eventKey", "TICKET_UNLOCK_EXPANSION");
		}

		public LogChallengeEventRequest_TICKET_UNLOCK_EXPANSION SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TICKET_UNLOCK_EXPANSION Set_EXPANSION( string value )
        {
            // The value is sent under the upper-case attribute key EXPANSION.
            request.AddString( "EXPANSION", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast passes null on when the reply is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
