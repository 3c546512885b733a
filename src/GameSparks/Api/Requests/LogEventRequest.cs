/*
 * Builds typed requests that log named server events, one class per event key. Most event keys
 * come as a pair: one class posts a "LogEventRequest" and its twin posts a
 * "LogChallengeEventRequest" that also takes a challengeInstanceId. Each constructor passes the
 * request type name to the GSTypedRequest base and then writes the fixed eventKey into the
 * inherited request object. Callers construct a builder and chain the Set_ methods, each of which
 * adds one named attribute to that same request object. When the reply arrives, BuildResponse
 * wraps it in the response type that matches the second generic argument.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	
	/// <summary>
	/// Builder for the GAME_SET_GAMESTATE event posted as a plain "LogEventRequest". The second
	/// type argument, LogEventResponse, is also the type BuildResponse returns, so a change to one
	/// must be made to the other.
	/// </summary>
	public class LogEventRequest_GAME_SET_GAMESTATE : GSTypedRequest<LogEventRequest_GAME_SET_GAMESTATE, LogEventResponse>
	{
		/// <summary>
		/// The base constructor gets the request type name first, and the eventKey is added right
		/// after. Every instance therefore carries its key before any setter runs. The string
		/// literal, not the class name, is the value that is sent, so renaming the class leaves the
		/// payload unchanged.
		/// </summary>
		public LogEventRequest_GAME_SET_GAMESTATE() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SET_GAMESTATE");
		}

		/// <summary>
		/// Wraps the server reply in a LogEventResponse, which is the typed result this builder
		/// yields. The challenge variants wrap the reply in LogChallengeEventResponse instead.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Each setter writes one attribute under a fixed upper-case key and returns this, so calls
		/// chain. For example, new
		/// LogEventRequest_GAME_SET_GAMESTATE().Set_GAMESTATE(s).Set_CHALLENGE_ID(id) yields a
		/// single request holding eventKey, GAMESTATE and CHALLENGE_ID. Calling the same setter
		/// twice hands the same key to the request object twice, and the result depends on
		/// AddString.
		/// </summary>
		public LogEventRequest_GAME_SET_GAMESTATE Set_GAMESTATE( string value )
		{
			request.AddString("GAMESTATE", value);
			return this;
		}
		/// <summary>
		/// GAMEINFO goes through AddObject with a GSData, so the caller passes a structured object
		/// rather than a pre-serialised string.
		/// </summary>
		public LogEventRequest_GAME_SET_GAMESTATE Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		/// <summary>
		/// CHALLENGE_ID is an ordinary event attribute in the payload. It is separate from the
		/// challengeInstanceId field that the challenge twin sets.
		/// </summary>
		public LogEventRequest_GAME_SET_GAMESTATE Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the class above, with the same eventKey and attributes. It is posted as
	/// "LogChallengeEventRequest" and answered with LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SET_GAMESTATE : GSTypedRequest<LogChallengeEventRequest_GAME_SET_GAMESTATE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SET_GAMESTATE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SET_GAMESTATE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// challengeInstanceId is written under its own lower-camel key, distinct from the
		/// upper-case CHALLENGE_ID attribute below. Setting one does not fill in the other, so
		/// callers who need both must call both setters.
		/// </summary>
		public LogChallengeEventRequest_GAME_SET_GAMESTATE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_GAMESTATE Set_GAMESTATE( string value )
		{
			request.AddString("GAMESTATE", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_GAMESTATE Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_GAMESTATE Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GAME_SET_PLAYER_MUTED. It pairs a player id string with a numeric mute value.
	/// </summary>
	public class LogEventRequest_GAME_SET_PLAYER_MUTED : GSTypedRequest<LogEventRequest_GAME_SET_PLAYER_MUTED, LogEventResponse>
	{
		public LogEventRequest_GAME_SET_PLAYER_MUTED() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SET_PLAYER_MUTED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_GAME_SET_PLAYER_MUTED Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		/// <summary>
		/// IS_MUTED goes through AddNumber as a long rather than a bool. Callers must pass an
		/// integer, and the meaning of each number rests with whoever reads the event.
		/// </summary>
		public LogEventRequest_GAME_SET_PLAYER_MUTED Set_IS_MUTED( long value )
		{
			request.AddNumber("IS_MUTED", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the mute builder. It adds SetChallengeInstanceId to the same two
	/// attributes.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SET_PLAYER_MUTED : GSTypedRequest<LogChallengeEventRequest_GAME_SET_PLAYER_MUTED, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SET_PLAYER_MUTED() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SET_PLAYER_MUTED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// Same lower-camel challengeInstanceId key as in every challenge builder in this file, so
		/// code that fills it can be shared across these classes.
		/// </summary>
		public LogChallengeEventRequest_GAME_SET_PLAYER_MUTED SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_PLAYER_MUTED Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_PLAYER_MUTED Set_IS_MUTED( long value )
		{
			request.AddNumber("IS_MUTED", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GAME_SET_TRADE_PREFS, which carries a single attribute.
	/// </summary>
	public class LogEventRequest_GAME_SET_TRADE_PREFS : GSTypedRequest<LogEventRequest_GAME_SET_TRADE_PREFS, LogEventResponse>
	{
		public LogEventRequest_GAME_SET_TRADE_PREFS() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SET_TRADE_PREFS");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// PREFS is sent as one string. Any structure inside it has to be encoded by the caller,
		/// unlike GAMEINFO, which is passed as a GSData object.
		/// </summary>
		public LogEventRequest_GAME_SET_TRADE_PREFS Set_PREFS( string value )
		{
			request.AddString("PREFS", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the trade-prefs builder.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SET_TRADE_PREFS : GSTypedRequest<LogChallengeEventRequest_GAME_SET_TRADE_PREFS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SET_TRADE_PREFS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SET_TRADE_PREFS");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SET_TRADE_PREFS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SET_TRADE_PREFS Set_PREFS( string value )
		{
			request.AddString("PREFS", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Carries no attribute beyond the eventKey written in the constructor. Constructing it is all
	/// the preparation this class offers before the request is sent.
	/// </summary>
	public class LogEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED : GSTypedRequest<LogEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED, LogEventResponse>
	{
		public LogEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SINGLE_PLAYER_GAME_FINISHED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}
	}
	
	/// <summary>
	/// Challenge twin with SetChallengeInstanceId as its only setter. The event itself still
	/// carries no custom attributes.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED : GSTypedRequest<LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SINGLE_PLAYER_GAME_FINISHED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_FINISHED SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Same shape as the finished-game builder: the eventKey is the entire payload this class adds.
	/// </summary>
	public class LogEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED : GSTypedRequest<LogEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED, LogEventResponse>
	{
		public LogEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SINGLE_PLAYER_GAME_STARTED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}
	}
	
	/// <summary>
	/// Challenge twin of the started-game builder. Its only setter is SetChallengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED : GSTypedRequest<LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SINGLE_PLAYER_GAME_STARTED");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SINGLE_PLAYER_GAME_STARTED SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Builder for GAME_SWITCH_GAME_CONTEXT, which carries a context id string.
	/// </summary>
	public class LogEventRequest_GAME_SWITCH_GAME_CONTEXT : GSTypedRequest<LogEventRequest_GAME_SWITCH_GAME_CONTEXT, LogEventResponse>
	{
		public LogEventRequest_GAME_SWITCH_GAME_CONTEXT() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SWITCH_GAME_CONTEXT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// CONTEXT_ID is a string here and in the unique-id variant below, so the same value can
		/// feed both builders.
		/// </summary>
		public LogEventRequest_GAME_SWITCH_GAME_CONTEXT Set_CONTEXT_ID( string value )
		{
			request.AddString("CONTEXT_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the context-switch builder.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SWITCH_GAME_CONTEXT : GSTypedRequest<LogChallengeEventRequest_GAME_SWITCH_GAME_CONTEXT, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SWITCH_GAME_CONTEXT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SWITCH_GAME_CONTEXT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SWITCH_GAME_CONTEXT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SWITCH_GAME_CONTEXT Set_CONTEXT_ID( string value )
		{
			request.AddString("CONTEXT_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// A separate event from GAME_SWITCH_GAME_CONTEXT that adds UNIQUE_ID. Because the two classes
	/// use different eventKey literals, calling extra setters on the plain switch builder would not
	/// turn it into this event.
	/// </summary>
	public class LogEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID : GSTypedRequest<LogEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID, LogEventResponse>
	{
		public LogEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SWITCH_CONTEXT_WITH_UNIQUEID");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID Set_CONTEXT_ID( string value )
		{
			request.AddString("CONTEXT_ID", value);
			return this;
		}
		/// <summary>
		/// UNIQUE_ID is a long sent with AddNumber, while CONTEXT_ID stays a string. The two ids
		/// therefore differ in type and cannot be swapped.
		/// </summary>
		public LogEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID Set_UNIQUE_ID( long value )
		{
			request.AddNumber("UNIQUE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the unique-id context switch. It has three setters, including the
	/// challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID : GSTypedRequest<LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SWITCH_CONTEXT_WITH_UNIQUEID");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID Set_CONTEXT_ID( string value )
		{
			request.AddString("CONTEXT_ID", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SWITCH_CONTEXT_WITH_UNIQUEID Set_UNIQUE_ID( long value )
		{
			request.AddNumber("UNIQUE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GAME_SYSAUTO_ACTION. It mixes all three attribute kinds used in this file: an
	/// object, a number and a string.
	/// </summary>
	public class LogEventRequest_GAME_SYSAUTO_ACTION : GSTypedRequest<LogEventRequest_GAME_SYSAUTO_ACTION, LogEventResponse>
	{
		public LogEventRequest_GAME_SYSAUTO_ACTION() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_SYSAUTO_ACTION");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// ACTION_LIST is typed GSData even though it is named a list. The caller has to put the
		/// entries into a GSData object before passing it.
		/// </summary>
		public LogEventRequest_GAME_SYSAUTO_ACTION Set_ACTION_LIST( GSData value )
		{
			request.AddObject("ACTION_LIST", value);
			return this;
		}
		/// <summary>
		/// UNIQUE_ACTION_ID is sent as a long through AddNumber, unlike the string ids used by the
		/// guild and mute builders.
		/// </summary>
		public LogEventRequest_GAME_SYSAUTO_ACTION Set_UNIQUE_ACTION_ID( long value )
		{
			request.AddNumber("UNIQUE_ACTION_ID", value);
			return this;
		}
		/// <summary>
		/// CONTEXT_STATE is a plain string attribute, independent of the CONTEXT_ID used by the
		/// context-switch events.
		/// </summary>
		public LogEventRequest_GAME_SYSAUTO_ACTION Set_CONTEXT_STATE( string value )
		{
			request.AddString("CONTEXT_STATE", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the sysauto builder. With SetChallengeInstanceId it has four setters, and
	/// all of them return this for chaining.
	/// </summary>
	public class LogChallengeEventRequest_GAME_SYSAUTO_ACTION : GSTypedRequest<LogChallengeEventRequest_GAME_SYSAUTO_ACTION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_SYSAUTO_ACTION() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_SYSAUTO_ACTION");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_SYSAUTO_ACTION SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_SYSAUTO_ACTION Set_ACTION_LIST( GSData value )
		{
			request.AddObject("ACTION_LIST", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SYSAUTO_ACTION Set_UNIQUE_ACTION_ID( long value )
		{
			request.AddNumber("UNIQUE_ACTION_ID", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_SYSAUTO_ACTION Set_CONTEXT_STATE( string value )
		{
			request.AddString("CONTEXT_STATE", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GAME_TURNTIMER_RAN_OUT. Like the single-player start and finish events, it sends
	/// nothing beyond the eventKey.
	/// </summary>
	public class LogEventRequest_GAME_TURNTIMER_RAN_OUT : GSTypedRequest<LogEventRequest_GAME_TURNTIMER_RAN_OUT, LogEventResponse>
	{
		public LogEventRequest_GAME_TURNTIMER_RAN_OUT() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_TURNTIMER_RAN_OUT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}
	}
	
	/// <summary>
	/// Challenge twin of the turn-timer builder, adding only the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT : GSTypedRequest<LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_TURNTIMER_RAN_OUT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_TURNTIMER_RAN_OUT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Builder for GAME_VOTE_FOR_CONTINUE, which carries one numeric vote.
	/// </summary>
	public class LogEventRequest_GAME_VOTE_FOR_CONTINUE : GSTypedRequest<LogEventRequest_GAME_VOTE_FOR_CONTINUE, LogEventResponse>
	{
		public LogEventRequest_GAME_VOTE_FOR_CONTINUE() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_VOTE_FOR_CONTINUE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// CONTINUE_GAME is written with AddNumber from a long, the same pattern the mute flag
		/// uses.
		/// </summary>
		public LogEventRequest_GAME_VOTE_FOR_CONTINUE Set_CONTINUE_GAME( long value )
		{
			request.AddNumber("CONTINUE_GAME", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the vote builder.
	/// </summary>
	public class LogChallengeEventRequest_GAME_VOTE_FOR_CONTINUE : GSTypedRequest<LogChallengeEventRequest_GAME_VOTE_FOR_CONTINUE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_VOTE_FOR_CONTINUE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_VOTE_FOR_CONTINUE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GAME_VOTE_FOR_CONTINUE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_VOTE_FOR_CONTINUE Set_CONTINUE_GAME( long value )
		{
			request.AddNumber("CONTINUE_GAME", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// GAME_WON has the most setters of any event here: seven in this class and eight in its
	/// challenge twin. The code requires none of them. A setter that is never called adds nothing
	/// to the request, so the payload holds only the eventKey plus whatever the caller chose to
	/// set.
	/// </summary>
	public class LogEventRequest_GAME_WON : GSTypedRequest<LogEventRequest_GAME_WON, LogEventResponse>
	{
		public LogEventRequest_GAME_WON() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_WON");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// WON and SINGLEPLAYER below are both longs sent through AddNumber. EXPANSION, MAP,
		/// CHALLENGE_ID and ITS_THE_FINAL_GAMESTATE are strings.
		/// </summary>
		public LogEventRequest_GAME_WON Set_WON( long value )
		{
			request.AddNumber("WON", value);
			return this;
		}
		public LogEventRequest_GAME_WON Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		public LogEventRequest_GAME_WON Set_MAP( string value )
		{
			request.AddString("MAP", value);
			return this;
		}
		public LogEventRequest_GAME_WON Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		/// <summary>
		/// WIN_LOSE is the only object-valued attribute of this event and is passed as a GSData
		/// built by the caller.
		/// </summary>
		public LogEventRequest_GAME_WON Set_WIN_LOSE( GSData value )
		{
			request.AddObject("WIN_LOSE", value);
			return this;
		}
		public LogEventRequest_GAME_WON Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		/// <summary>
		/// ITS_THE_FINAL_GAMESTATE is a string, the same type as GAMESTATE in the set-gamestate
		/// builders. The same string value can be passed to either.
		/// </summary>
		public LogEventRequest_GAME_WON Set_ITS_THE_FINAL_GAMESTATE( string value )
		{
			request.AddString("ITS_THE_FINAL_GAMESTATE", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of GAME_WON. It repeats all seven attributes and adds challengeInstanceId
	/// alongside the separate CHALLENGE_ID attribute.
	/// </summary>
	public class LogChallengeEventRequest_GAME_WON : GSTypedRequest<LogChallengeEventRequest_GAME_WON, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_WON() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_WON");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// This is the only way to set challengeInstanceId on this builder. Set_CHALLENGE_ID below
		/// writes a different key.
		/// </summary>
		public LogChallengeEventRequest_GAME_WON SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_WON( long value )
		{
			request.AddNumber("WON", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_MAP( string value )
		{
			request.AddString("MAP", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_WIN_LOSE( GSData value )
		{
			request.AddObject("WIN_LOSE", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_CHALLENGE_ID( string value )
		{
			request.AddString("CHALLENGE_ID", value);
			return this;
		}
		public LogChallengeEventRequest_GAME_WON Set_ITS_THE_FINAL_GAMESTATE( string value )
		{
			request.AddString("ITS_THE_FINAL_GAMESTATE", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GUILD_ACCEPT_ASPIRANT, which names one player by id.
	/// </summary>
	public class LogEventRequest_GUILD_ACCEPT_ASPIRANT : GSTypedRequest<LogEventRequest_GUILD_ACCEPT_ASPIRANT, LogEventResponse>
	{
		public LogEventRequest_GUILD_ACCEPT_ASPIRANT() : base("LogEventRequest"){
			request.AddString("eventKey", "GUILD_ACCEPT_ASPIRANT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// PLAYER_ID is a string, matching the mute builders, so the same id value can be passed to
		/// both.
		/// </summary>
		public LogEventRequest_GUILD_ACCEPT_ASPIRANT Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of the accept-aspirant builder.
	/// </summary>
	public class LogChallengeEventRequest_GUILD_ACCEPT_ASPIRANT : GSTypedRequest<LogChallengeEventRequest_GUILD_ACCEPT_ASPIRANT, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GUILD_ACCEPT_ASPIRANT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GUILD_ACCEPT_ASPIRANT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GUILD_ACCEPT_ASPIRANT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GUILD_ACCEPT_ASPIRANT Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GUILD_CLOSE. The eventKey is its whole payload, so no guild identifier is sent
	/// by this class.
	/// </summary>
	public class LogEventRequest_GUILD_CLOSE : GSTypedRequest<LogEventRequest_GUILD_CLOSE, LogEventResponse>
	{
		public LogEventRequest_GUILD_CLOSE() : base("LogEventRequest"){
			request.AddString("eventKey", "GUILD_CLOSE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}
	}
	
	/// <summary>
	/// Challenge twin of GUILD_CLOSE, adding only the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GUILD_CLOSE : GSTypedRequest<LogChallengeEventRequest_GUILD_CLOSE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GUILD_CLOSE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GUILD_CLOSE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GUILD_CLOSE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Builder for GUILD_CREATE with three string attributes, each set independently and in any
	/// order.
	/// </summary>
	public class LogEventRequest_GUILD_CREATE : GSTypedRequest<LogEventRequest_GUILD_CREATE, LogEventResponse>
	{
		public LogEventRequest_GUILD_CREATE() : base("LogEventRequest"){
			request.AddString("eventKey", "GUILD_CREATE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Name, description and message of the day all go through AddString. Length or content
		/// limits, if any, are not checked here.
		/// </summary>
		public LogEventRequest_GUILD_CREATE Set_GUILD_NAME( string value )
		{
			request.AddString("GUILD_NAME", value);
			return this;
		}
		public LogEventRequest_GUILD_CREATE Set_GUILD_DESCRIPTION( string value )
		{
			request.AddString("GUILD_DESCRIPTION", value);
			return this;
		}
		public LogEventRequest_GUILD_CREATE Set_GUILD_MESSAGE_OF_THE_DAY( string value )
		{
			request.AddString("GUILD_MESSAGE_OF_THE_DAY", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge twin of GUILD_CREATE. It repeats the three guild strings after
	/// SetChallengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_GUILD_CREATE : GSTypedRequest<LogChallengeEventRequest_GUILD_CREATE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GUILD_CREATE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GUILD_CREATE");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_GUILD_CREATE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_GUILD_CREATE Set_GUILD_NAME( string value )
		{
			request.AddString("GUILD_NAME", value);
			return this;
		}
		public LogChallengeEventRequest_GUILD_CREATE Set_GUILD_DESCRIPTION( string value )
		{
			request.AddString("GUILD_DESCRIPTION", value);
			return this;
		}
		public LogChallengeEventRequest_GUILD_CREATE Set_GUILD_MESSAGE_OF_THE_DAY( string value )
		{
			request.AddString("GUILD_MESSAGE_OF_THE_DAY", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Builder for GUILD_DECLINE_ASPIRANT. Unlike the other event keys here, it has only the
	/// LogEventRequest builder in this file.
	/// </summary>
	public class LogEventRequest_GUILD_DECLINE_ASPIRANT : GSTypedRequest<LogEventRequest_GUILD_DECLINE_ASPIRANT, LogEventResponse>
	{
		public LogEventRequest_GUILD_DECLINE_ASPIRANT() : base("LogEventRequest"){
			request.AddString("eventKey", "GUILD_DECLINE_ASPIRANT");
		}

		protected override GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Takes the same string PLAYER_ID as the accept builder. Accept and decline differ only in
		/// their eventKey literal.
		/// </summary>
		public LogEventRequest_GUILD_DECLINE_ASPIRANT Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}
	
}
