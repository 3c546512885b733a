/*
 * Builds a LogChallengeEventRequest for the BLACKLIST_REPORT_PLAYER event within a challenge
 * instance. The caller chains setters for the reported player, the challenge, a game log, the
 * chat, a description and a numeric reason. Each setter writes one field into the inherited
 * request data and returns this, and attributes whose setter is never called are never added.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER : GSTypedRequest<LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "BLACKLIST_REPORT_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_GAMELOG( string value )
		{
			// GAMELOG and GAMECHAT are each sent as one string value, so any structure inside them
			// must already be encoded by the caller.
			request.AddString("GAMELOG", value);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_GAMECHAT( string value )
		{
			request.AddString("GAMECHAT", value);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_DESCRIPTION( string value )
		{
			request.AddString("DESCRIPTION", value);
			return this;
		}
		
		public LogChallengeEventRequest_BLACKLIST_REPORT_PLAYER Set_REASON( long value )
		{
			// This is the event's only numeric attribute; it goes through AddNumber while the
			// others use AddString.
			request.AddNumber("REASON", value);
			return this;
		}
		
	}
}
