/*
 * Sends a "LogEventRequest" with eventKey TUTORIAL_FINISH_CHAPTER, carrying CHAPTER_ID and
 * CHAPTER_COUNT numbers and an EXPANSION_ID string. It takes no challenge instance id. Each setter
 * adds a field and returns this, and the reply is wrapped in LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_TUTORIAL_FINISH_CHAPTER : GSTypedRequest<LogEventRequest_TUTORIAL_FINISH_CHAPTER, LogEventResponse>
	{
		public LogEventRequest_TUTORIAL_FINISH_CHAPTER() : base("LogEventRequest") 
		{
        	// Fixed event key, so only the chapter and expansion values vary.
        	request.AddString("eventKey", "TUTORIAL_FINISH_CHAPTER");
		}

		public LogEventRequest_TUTORIAL_FINISH_CHAPTER Set_CHAPTER_ID( long value )
        {
            // Chapter values go through AddNumber as longs, e.g.
            // Set_CHAPTER_ID(2).Set_CHAPTER_COUNT(8).
            request.AddNumber( "CHAPTER_ID", value );
            return this;
        }
		public LogEventRequest_TUTORIAL_FINISH_CHAPTER Set_EXPANSION_ID( string value )
        {
            // The expansion id is sent as a string, unlike the numeric chapter fields.
            request.AddString( "EXPANSION_ID", value );
            return this;
        }
		public LogEventRequest_TUTORIAL_FINISH_CHAPTER Set_CHAPTER_COUNT( long value )
        {
            request.AddNumber( "CHAPTER_COUNT", value );
            return this;
        }
		
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			// The as cast yields null when the reply is not a GSData.
			return new LogEventResponse(response as GSData);
		}
	}
}
