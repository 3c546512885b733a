using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	
/// <summary>
/// ANALYTICS_MODULE
///Custom Event for sending ERROR_REPORT_EXCEPTION
/// </summary>
public class LogEventRequest_ERROR_REPORT_EXCEPTION : GSTypedRequest<LogEventRequest_ERROR_REPORT_EXCEPTION,LogEventResponse>
{
	/// <summary>
	/// The base name picks the plain log-event operation. The eventKey added next picks which event
	/// it is, so the class name itself is never sent.
	/// </summary>
	public LogEventRequest_ERROR_REPORT_EXCEPTION() : base("LogEventRequest")
	{			
		// This is added in the constructor so every instance carries the key before any setter
		// runs. Editing this text targets a different event even though the class keeps its name.
		request.AddString("eventKey", "ERROR_REPORT_EXCEPTION");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		// The explicit cast throws InvalidCastException if the object passed in is not a GSData.
		// The type returned here must stay the second type argument given to the base class.
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// Each setter adds one attribute and returns this so calls can be chained, for example
	/// Set_TYPE(t).Set_CONDITION(c). A setter that is never called adds nothing for its key.
	/// </summary>
	public LogEventRequest_ERROR_REPORT_EXCEPTION Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}
	public LogEventRequest_ERROR_REPORT_EXCEPTION Set_CALLSTACK( string value )
	{
		request.AddString("CALLSTACK", value);
		return this;
	}
	public LogEventRequest_ERROR_REPORT_EXCEPTION Set_TYPE( string value )
	{
		request.AddString("TYPE", value);
		return this;
	}
	public LogEventRequest_ERROR_REPORT_EXCEPTION Set_CONDITION( string value )
	{
		request.AddString("CONDITION", value);
		return this;
	}
}
		

/// <summary>
/// ANALYTICS_MODULE
///Custom Event for sending ERROR_REPORT_EXCEPTION
/// </summary>
public class LogChallengeEventRequest_ERROR_REPORT_EXCEPTION : GSTypedRequest<LogChallengeEventRequest_ERROR_REPORT_EXCEPTION,LogChallengeEventResponse>
{
	/// <summary>
	/// This sends the same event key as the plain class above, but through the challenge-scoped
	/// operation. That is why the response is built as LogChallengeEventResponse.
	/// </summary>
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "ERROR_REPORT_EXCEPTION");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION SetChallengeInstanceId( string challengeInstanceId )
	{
		// This lower-case key is separate from the CHALLENGE_ID attribute further down. Setting
		// one never fills in the other, because each setter writes only its own key.
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		// This must agree with the second type argument of the base class. A LogEventResponse here
		// would not match the declared response type.
		return new LogChallengeEventResponse((GSData)response);
	}
	
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION Set_CHALLENGE_ID( string value )
	{
		// This is an event attribute, not the challenge instance ID set by SetChallengeInstanceId.
		// A caller that needs both has to set both.
		request.AddString("CHALLENGE_ID", value);
		return this;
	}
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION Set_CALLSTACK( string value )
	{
		request.AddString("CALLSTACK", value);
		return this;
	}
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION Set_TYPE( string value )
	{
		request.AddString("TYPE", value);
		return this;
	}
	public LogChallengeEventRequest_ERROR_REPORT_EXCEPTION Set_CONDITION( string value )
	{
		request.AddString("CONDITION", value);
		return this;
	}	
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_ACCEPT_FRIENDSHIP
/// </summary>
public class LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP : GSTypedRequest<LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP,LogEventResponse>
{
	public LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP() : base("LogEventRequest")
	{			
		// The key text matches the class suffix. Keep the two in step when renaming, since only
		// this string reaches the request.
		request.AddString("eventKey", "FRIEND_ACCEPT_FRIENDSHIP");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP Set_USER_ID( string value )
	{
		// The user identifier is passed through as given. Nothing here checks it for null or
		// empty.
		request.AddString("USER_ID", value);
		return this;
	}
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_ACCEPT_FRIENDSHIP
/// </summary>
public class LogChallengeEventRequest_FRIEND_ACCEPT_FRIENDSHIP : GSTypedRequest<LogChallengeEventRequest_FRIEND_ACCEPT_FRIENDSHIP,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_FRIEND_ACCEPT_FRIENDSHIP() : base("LogChallengeEventRequest")
	{			
		// This is the same event as LogEventRequest_FRIEND_ACCEPT_FRIENDSHIP, sent against a
		// challenge instance instead.
		request.AddString("eventKey", "FRIEND_ACCEPT_FRIENDSHIP");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_FRIEND_ACCEPT_FRIENDSHIP SetChallengeInstanceId( string challengeInstanceId )
	{
		// This fills challengeInstanceId only. The USER_ID attribute below is a different key.
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogChallengeEventRequest_FRIEND_ACCEPT_FRIENDSHIP Set_USER_ID( string value )
	{
		request.AddString("USER_ID", value);
		return this;
	}	
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for informing server that I don't want to share
///first level match to specific people
/// </summary>
public class LogEventRequest_FRIEND_DECLINE_FRIENDSHIP : GSTypedRequest<LogEventRequest_FRIEND_DECLINE_FRIENDSHIP,LogEventResponse>
{
	public LogEventRequest_FRIEND_DECLINE_FRIENDSHIP() : base("LogEventRequest")
	{			
		// The key says DECLINE while the summary above talks about sharing. The request still
		// sends only this key and USER_ID.
		request.AddString("eventKey", "FRIEND_DECLINE_FRIENDSHIP");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogEventRequest_FRIEND_DECLINE_FRIENDSHIP Set_USER_ID( string value )
	{
		request.AddString("USER_ID", value);
		return this;
	}
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for informing server that I don't want to share
///first level match to specific people
/// </summary>
public class LogChallengeEventRequest_FRIEND_DECLINE_FRIENDSHIP : GSTypedRequest<LogChallengeEventRequest_FRIEND_DECLINE_FRIENDSHIP,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_FRIEND_DECLINE_FRIENDSHIP() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "FRIEND_DECLINE_FRIENDSHIP");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_FRIEND_DECLINE_FRIENDSHIP SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogChallengeEventRequest_FRIEND_DECLINE_FRIENDSHIP Set_USER_ID( string value )
	{
		request.AddString("USER_ID", value);
		return this;
	}	
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_FIND_PLAYER_BY_NAME
/// </summary>
public class LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME : GSTypedRequest<LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME,LogEventResponse>
{
	public LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME() : base("LogEventRequest")
	{			
		// The search text is the only attribute. The event key alone says what kind of lookup is
		// wanted.
		request.AddString("eventKey", "FRIEND_FIND_PLAYER_BY_NAME");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The display name to search for
	/// </summary>
	public LogEventRequest_FRIEND_FIND_PLAYER_BY_NAME Set_DISPLAYNAME( string value )
	{
		// The display name goes out exactly as passed. No trimming or case change is done here.
		request.AddString("DISPLAYNAME", value);
		return this;
	}
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_FIND_PLAYER_BY_NAME
/// </summary>
public class LogChallengeEventRequest_FRIEND_FIND_PLAYER_BY_NAME : GSTypedRequest<LogChallengeEventRequest_FRIEND_FIND_PLAYER_BY_NAME,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_FRIEND_FIND_PLAYER_BY_NAME() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "FRIEND_FIND_PLAYER_BY_NAME");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_FRIEND_FIND_PLAYER_BY_NAME SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The display name to search for
	/// </summary>
	public LogChallengeEventRequest_FRIEND_FIND_PLAYER_BY_NAME Set_DISPLAYNAME( string value )
	{
		request.AddString("DISPLAYNAME", value);
		return this;
	}	
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_REQUEST_FRIENDSHIP
/// </summary>
public class LogEventRequest_FRIEND_REQUEST_FRIENDSHIP : GSTypedRequest<LogEventRequest_FRIEND_REQUEST_FRIENDSHIP,LogEventResponse>
{
	public LogEventRequest_FRIEND_REQUEST_FRIENDSHIP() : base("LogEventRequest")
	{			
		request.AddString("eventKey", "FRIEND_REQUEST_FRIENDSHIP");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogEventRequest_FRIEND_REQUEST_FRIENDSHIP Set_USER_ID( string value )
	{
		request.AddString("USER_ID", value);
		return this;
	}
}
		

/// <summary>
/// COMMUNITY_MODULE
///Custom Event for sending FRIEND_REQUEST_FRIENDSHIP
/// </summary>
public class LogChallengeEventRequest_FRIEND_REQUEST_FRIENDSHIP : GSTypedRequest<LogChallengeEventRequest_FRIEND_REQUEST_FRIENDSHIP,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_FRIEND_REQUEST_FRIENDSHIP() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "FRIEND_REQUEST_FRIENDSHIP");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_FRIEND_REQUEST_FRIENDSHIP SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The unique identifier of the user
	/// </summary>
	public LogChallengeEventRequest_FRIEND_REQUEST_FRIENDSHIP Set_USER_ID( string value )
	{
		request.AddString("USER_ID", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending OTHER_PLAYER_PINGABLE_AGAIN
/// </summary>
public class LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN : GSTypedRequest<LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN,LogEventResponse>
{
	public LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN() : base("LogEventRequest")
	{			
		// The GAME_ prefix is part of the key text, while the summary above drops it. The string
		// here is what gets sent.
		request.AddString("eventKey", "GAME_OTHER_PLAYER_PINGABLE_AGAIN");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// This should will player information
	/// </summary>
	public LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN Set_PLAYER_ID( string value )
	{
		// PLAYER_ID and CHALLENGE_ID are separate attributes. Setting one does not imply the
		// other.
		request.AddString("PLAYER_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold the challenge ID
	/// </summary>
	public LogEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN Set_CHALLENGE_ID( string value )
	{
		// In the plain request this is the only way to name a challenge, because there is no
		// challengeInstanceId setter on this class.
		request.AddString("CHALLENGE_ID", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending OTHER_PLAYER_PINGABLE_AGAIN
/// </summary>
public class LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN : GSTypedRequest<LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_OTHER_PLAYER_PINGABLE_AGAIN");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN SetChallengeInstanceId( string challengeInstanceId )
	{
		// In this variant a challenge can be named two ways: this instance ID and the CHALLENGE_ID
		// attribute below. They are written under different keys.
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// This should will player information
	/// </summary>
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN Set_PLAYER_ID( string value )
	{
		request.AddString("PLAYER_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold the challenge ID
	/// </summary>
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_PINGABLE_AGAIN Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending ACTION
/// </summary>
public class LogEventRequest_GAME_ACTION : GSTypedRequest<LogEventRequest_GAME_ACTION,LogEventResponse>
{
	public LogEventRequest_GAME_ACTION() : base("LogEventRequest")
	{			
		// GAME_ACTION takes three attributes. Two are strings and one is a number.
		request.AddString("eventKey", "GAME_ACTION");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// This should hold the state of the game
	/// </summary>
	public LogEventRequest_GAME_ACTION Set_GAME_ACTION_STATE( string value )
	{
		// The state is a single string, so any structured state must be serialized by the caller
		// before it is set here.
		request.AddString("GAME_ACTION_STATE", value);
		return this;
	}
	/// <summary>
	/// This should hold the unique id that the game had last seen
	/// </summary>
	public LogEventRequest_GAME_ACTION Set_CURRENT_UNIQUE_ID( long value )
	{
		// This uses AddNumber rather than AddString, so the value goes out as a number. For
		// example 42 is sent as 42, not "42". Changing the parameter to string would change the
		// attribute's type on the wire.
		request.AddNumber("CURRENT_UNIQUE_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold (extra) context state for the game
	/// </summary>
	public LogEventRequest_GAME_ACTION Set_CONTEXT_STATE( string value )
	{
		// This is a separate key from GAME_ACTION_STATE. Each can be set or left out on its own.
		request.AddString("CONTEXT_STATE", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending ACTION
/// </summary>
public class LogChallengeEventRequest_GAME_ACTION : GSTypedRequest<LogChallengeEventRequest_GAME_ACTION,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_ACTION() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_ACTION");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_ACTION SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// This should hold the state of the game
	/// </summary>
	public LogChallengeEventRequest_GAME_ACTION Set_GAME_ACTION_STATE( string value )
	{
		request.AddString("GAME_ACTION_STATE", value);
		return this;
	}
	/// <summary>
	/// This should hold the unique id that the game had last seen
	/// </summary>
	public LogChallengeEventRequest_GAME_ACTION Set_CURRENT_UNIQUE_ID( long value )
	{
		// This is a number, as in LogEventRequest_GAME_ACTION. Keep both classes on the same type
		// so the event receives one type for this key.
		request.AddNumber("CURRENT_UNIQUE_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold (extra) context state for the game
	/// </summary>
	public LogChallengeEventRequest_GAME_ACTION Set_CONTEXT_STATE( string value )
	{
		request.AddString("CONTEXT_STATE", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Get the trade and power stats
/// </summary>
public class LogEventRequest_GAME_GET_TRADE_PREFS : GSTypedRequest<LogEventRequest_GAME_GET_TRADE_PREFS,LogEventResponse>
{
	public LogEventRequest_GAME_GET_TRADE_PREFS() : base("LogEventRequest")
	{			
		// This has no setters, so the request carries only the event key.
		request.AddString("eventKey", "GAME_GET_TRADE_PREFS");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Get the trade and power stats
/// </summary>
public class LogChallengeEventRequest_GAME_GET_TRADE_PREFS : GSTypedRequest<LogChallengeEventRequest_GAME_GET_TRADE_PREFS,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_GET_TRADE_PREFS() : base("LogChallengeEventRequest")
	{			
		// Only the event key and, if set, challengeInstanceId are added. There are no event
		// attributes.
		request.AddString("eventKey", "GAME_GET_TRADE_PREFS");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_GET_TRADE_PREFS SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Ask for game details
/// </summary>
public class LogEventRequest_GAME_GET_GAME_DETAILS : GSTypedRequest<LogEventRequest_GAME_GET_GAME_DETAILS,LogEventResponse>
{
	public LogEventRequest_GAME_GET_GAME_DETAILS() : base("LogEventRequest")
	{			
		// The challenge is named through the CHALLENGE_ID attribute below, because the plain
		// request has no instance ID.
		request.AddString("eventKey", "GAME_GET_GAME_DETAILS");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The challenge ID to get details for
	/// </summary>
	public LogEventRequest_GAME_GET_GAME_DETAILS Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Ask for game details
/// </summary>
public class LogChallengeEventRequest_GAME_GET_GAME_DETAILS : GSTypedRequest<LogChallengeEventRequest_GAME_GET_GAME_DETAILS,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_GET_GAME_DETAILS() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_GET_GAME_DETAILS");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_GET_GAME_DETAILS SetChallengeInstanceId( string challengeInstanceId )
	{
		// Setting this does not fill CHALLENGE_ID. The two setters write different keys.
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The challenge ID to get details for
	/// </summary>
	public LogChallengeEventRequest_GAME_GET_GAME_DETAILS Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending GET_GAMESTATE_AND_ACTIONS
/// </summary>
public class LogEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS : GSTypedRequest<LogEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS,LogEventResponse>
{
	public LogEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS() : base("LogEventRequest")
	{			
		// This has no attributes. The request names no challenge, so only the event key is sent.
		request.AddString("eventKey", "GAME_GET_GAMESTATE_AND_ACTIONS");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending GET_GAMESTATE_AND_ACTIONS
/// </summary>
public class LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS : GSTypedRequest<LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_GET_GAMESTATE_AND_ACTIONS");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_GET_GAMESTATE_AND_ACTIONS SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Get the players muted in a specific game
/// </summary>
public class LogEventRequest_GAME_GET_MUTED_PLAYERS : GSTypedRequest<LogEventRequest_GAME_GET_MUTED_PLAYERS,LogEventResponse>
{
	public LogEventRequest_GAME_GET_MUTED_PLAYERS() : base("LogEventRequest")
	{			
		// This has no attributes, so nothing here says which game is meant, even though the
		// summary speaks of a specific game.
		request.AddString("eventKey", "GAME_GET_MUTED_PLAYERS");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Get the players muted in a specific game
/// </summary>
public class LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS : GSTypedRequest<LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS() : base("LogChallengeEventRequest")
	{			
		// In this variant the game can be identified through challengeInstanceId. That is the only
		// value added beyond the event key.
		request.AddString("eventKey", "GAME_GET_MUTED_PLAYERS");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_GET_MUTED_PLAYERS SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending GET_AI_PLAYERDETAILS
/// </summary>
public class LogEventRequest_GAME_GET_AI_PLAYERDETAILS : GSTypedRequest<LogEventRequest_GAME_GET_AI_PLAYERDETAILS,LogEventResponse>
{
	public LogEventRequest_GAME_GET_AI_PLAYERDETAILS() : base("LogEventRequest")
	{			
		// This has no attributes; only the event key is sent.
		request.AddString("eventKey", "GAME_GET_AI_PLAYERDETAILS");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending GET_AI_PLAYERDETAILS
/// </summary>
public class LogChallengeEventRequest_GAME_GET_AI_PLAYERDETAILS : GSTypedRequest<LogChallengeEventRequest_GAME_GET_AI_PLAYERDETAILS,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_GET_AI_PLAYERDETAILS() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_GET_AI_PLAYERDETAILS");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_GET_AI_PLAYERDETAILS SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending OTHER_PLAYER_NOT_PINGABLE
/// </summary>
public class LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE : GSTypedRequest<LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE,LogEventResponse>
{
	public LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE() : base("LogEventRequest")
	{			
		// This takes the same pair of attributes as GAME_OTHER_PLAYER_PINGABLE_AGAIN. Only the
		// event key differs.
		request.AddString("eventKey", "GAME_OTHER_PLAYER_NOT_PINGABLE");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// This should will player information
	/// </summary>
	public LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE Set_PLAYER_ID( string value )
	{
		request.AddString("PLAYER_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold the challenge ID
	/// </summary>
	public LogEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending OTHER_PLAYER_NOT_PINGABLE
/// </summary>
public class LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE : GSTypedRequest<LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_OTHER_PLAYER_NOT_PINGABLE");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE SetChallengeInstanceId( string challengeInstanceId )
	{
		// This instance ID is separate from the CHALLENGE_ID attribute set further down.
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// This should will player information
	/// </summary>
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE Set_PLAYER_ID( string value )
	{
		request.AddString("PLAYER_ID", value);
		return this;
	}
	/// <summary>
	/// This should hold the challenge ID
	/// </summary>
	public LogChallengeEventRequest_GAME_OTHER_PLAYER_NOT_PINGABLE Set_CHALLENGE_ID( string value )
	{
		request.AddString("CHALLENGE_ID", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_LEFT
/// </summary>
public class LogEventRequest_GAME_PLAYER_LEFT : GSTypedRequest<LogEventRequest_GAME_PLAYER_LEFT,LogEventResponse>
{
	public LogEventRequest_GAME_PLAYER_LEFT() : base("LogEventRequest")
	{			
		request.AddString("eventKey", "GAME_PLAYER_LEFT");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// is this an explicit player quit
	/// </summary>
	public LogEventRequest_GAME_PLAYER_LEFT Set_FORCED_QUIT( string value )
	{
		// FORCED_QUIT is sent as text, not as a boolean. The caller chooses the exact string, and
		// the receiving side has to read the same form.
		request.AddString("FORCED_QUIT", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_LEFT
/// </summary>
public class LogChallengeEventRequest_GAME_PLAYER_LEFT : GSTypedRequest<LogChallengeEventRequest_GAME_PLAYER_LEFT,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_PLAYER_LEFT() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_PLAYER_LEFT");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_PLAYER_LEFT SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// is this an explicit player quit
	/// </summary>
	public LogChallengeEventRequest_GAME_PLAYER_LEFT Set_FORCED_QUIT( string value )
	{
		// This is also a string here, to match the plain request. Both should send the same form
		// for this key.
		request.AddString("FORCED_QUIT", value);
		return this;
	}	
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_RETURNED
/// </summary>
public class LogEventRequest_GAME_PLAYER_RETURNED : GSTypedRequest<LogEventRequest_GAME_PLAYER_RETURNED,LogEventResponse>
{
	public LogEventRequest_GAME_PLAYER_RETURNED() : base("LogEventRequest")
	{			
		// This has no attributes; the event key alone reports the return.
		request.AddString("eventKey", "GAME_PLAYER_RETURNED");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_RETURNED
/// </summary>
public class LogChallengeEventRequest_GAME_PLAYER_RETURNED : GSTypedRequest<LogChallengeEventRequest_GAME_PLAYER_RETURNED,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_PLAYER_RETURNED() : base("LogChallengeEventRequest")
	{			
		request.AddString("eventKey", "GAME_PLAYER_RETURNED");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_PLAYER_RETURNED SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_SETUP_READY
/// </summary>
public class LogEventRequest_GAME_PLAYER_SETUP_READY : GSTypedRequest<LogEventRequest_GAME_PLAYER_SETUP_READY,LogEventResponse>
{
	public LogEventRequest_GAME_PLAYER_SETUP_READY() : base("LogEventRequest")
	{			
		// This carries a single string attribute holding the game state.
		request.AddString("eventKey", "GAME_PLAYER_SETUP_READY");
	}		
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogEventResponse((GSData)response);
	}
	/// <summary>
	/// The game state to be initiated for all players
	/// </summary>
	public LogEventRequest_GAME_PLAYER_SETUP_READY Set_GAMESTATE( string value )
	{
		// The whole state travels as one string. Any structure must be serialized by the caller
		// before it is set, and an empty string is still added as a value.
		request.AddString("GAMESTATE", value);
		return this;
	}
}
		

/// <summary>
/// GAME_MODULE
///Custom Event for sending PLAYER_SETUP_READY
/// </summary>
public class LogChallengeEventRequest_GAME_PLAYER_SETUP_READY : GSTypedRequest<LogChallengeEventRequest_GAME_PLAYER_SETUP_READY,LogChallengeEventResponse>
{
	public LogChallengeEventRequest_GAME_PLAYER_SETUP_READY() : base("LogChallengeEventRequest")
	{			
		// This is the same event as LogEventRequest_GAME_PLAYER_SETUP_READY, logged against a
		// challenge instance.
		request.AddString("eventKey", "GAME_PLAYER_SETUP_READY");
	}
	
	/// <summary>
	/// The unique ID of the challenge to log this request against.
	/// </summary>			
	public LogChallengeEventRequest_GAME_PLAYER_SETUP_READY SetChallengeInstanceId( string challengeInstanceId )
	{
		request.AddString("challengeInstanceId", challengeInstanceId);
		return this;
	}
	
	protected override GSTypedResponse BuildResponse(GSObject response)
	{
		return new LogChallengeEventResponse((GSData)response);
	}
	
	/// <summary>
	/// The game state to be initiated for all players
	/// </summary>
	public LogChallengeEventRequest_GAME_PLAYER_SETUP_READY Set_GAMESTATE( string value )
	{
		// GAMESTATE is independent of challengeInstanceId. Either one can be set without the
		// other.
		request.AddString("GAMESTATE", value);
		return this;
	}	
}

} // namespace GameSparks.Api.Requests
