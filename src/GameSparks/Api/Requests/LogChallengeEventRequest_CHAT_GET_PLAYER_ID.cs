/*
 * Builds a LogChallengeEventRequest for the CHAT_GET_PLAYER_ID event within a challenge instance,
 * carrying a PLAYER_NAME string attribute.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CHAT_GET_PLAYER_ID : GSTypedRequest<LogChallengeEventRequest_CHAT_GET_PLAYER_ID, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHAT_GET_PLAYER_ID() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "CHAT_GET_PLAYER_ID");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CHAT_GET_PLAYER_ID SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_CHAT_GET_PLAYER_ID Set_PLAYER_NAME( string value )
		{
			// The name is sent as given, with no trimming or change of case here.
			request.AddString("PLAYER_NAME", value);
			return this;
		}
		
	}
}
