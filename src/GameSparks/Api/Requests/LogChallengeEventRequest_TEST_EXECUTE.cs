/*
 * Sends a "LogChallengeEventRequest" whose eventKey is fixed to TEST_EXECUTE, carrying optional
 * TESTS and CONTEXT objects and a challenge instance id. Each setter adds a field to the inherited
 * request object and returns this for chaining. The reply is wrapped in the general
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TEST_EXECUTE : GSTypedRequest<LogChallengeEventRequest_TEST_EXECUTE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TEST_EXECUTE() : base("LogChallengeEventRequest") 
		{
        	// The event key is fixed here, so only the attributes and challenge id vary per call.
        	request.AddString("eventKey", "TEST_EXECUTE");
		}

		public LogChallengeEventRequest_TEST_EXECUTE SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TEST_EXECUTE Set_TESTS( GSData value )
        {
            // Nests the whole GSData object under TESTS, not a copy of its individual fields.
            request.AddObject( "TESTS", value );
            return this;
        }
		public LogChallengeEventRequest_TEST_EXECUTE Set_CONTEXT( GSData value )
        {
            request.AddObject( "CONTEXT", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast gives null when the reply object is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
