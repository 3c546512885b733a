/*
 * Sends a "LogChallengeEventRequest" with eventKey TUTORIAL_FINISH_CHAPTER, carrying CHAPTER_ID
 * and CHAPTER_COUNT numbers, an EXPANSION_ID string and a challenge instance id. Each setter adds
 * one field to the inherited request object and returns this. The reply is wrapped in the general
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER : GSTypedRequest<LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER() : base("LogChallengeEventRequest") 
		{
        	// Set once, so every instance logs the same event.
        	request.AddString("eventKey", "TUTORIAL_FINISH_CHAPTER");
		}

		public LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER SetChallengeInstanceId(string challengeInstanceId)
		{ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER Set_CHAPTER_ID( long value )
        {
            // Chapter values are sent as numbers through AddNumber, while the expansion id is sent
            // as a string.
            request.AddNumber( "CHAPTER_ID", value );
            return this;
        }
		public LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER Set_EXPANSION_ID( string value )
        {
            request.AddString( "EXPANSION_ID", value );
            return this;
        }
		public LogChallengeEventRequest_TUTORIAL_FINISH_CHAPTER Set_CHAPTER_COUNT( long value )
        {
            // CHAPTER_COUNT is a separate numeric attribute from CHAPTER_ID, e.g.
            // Set_CHAPTER_ID(3).Set_CHAPTER_COUNT(10).
            request.AddNumber( "CHAPTER_COUNT", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast yields null when the reply is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}
	}
}
