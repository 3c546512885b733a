/*
 * Defines fifteen pairs of fluent request builders, one pair per event key. Each builder fills the
 * inherited request object with an "eventKey" string and named attributes. In each pair, one class
 * passes "LogEventRequest" to its base constructor and wraps replies as LogEventResponse. The
 * other passes "LogChallengeEventRequest", adds a challengeInstanceId setter and wraps replies as
 * LogChallengeEventResponse. The constructor writes the event key first, and the Set_ methods then
 * add attributes in whatever order the caller chains them. BuildResponse casts the raw reply and
 * wraps it in the matching response type.
 */
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Builds the LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES event as a plain log event. The first type
	/// argument is the class itself and the second is the response type its BuildResponse returns,
	/// so the generic base is parameterised by this concrete builder.
	/// </summary>
	public class LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES : GSTypedRequest<LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES, GameSparks.Api.Responses.LogEventResponse>
	{
		/// <summary>
		/// The string passed to base selects the request type, and the eventKey written here fixes
		/// which event the builder sends. No setter in this document writes eventKey, so it keeps
		/// this value for the life of the object.
		/// </summary>
		public LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES");
		}
		
		/// <summary>
		/// Casts the raw GSObject to GSData before wrapping it, so the reply must be a GSData at
		/// runtime. Any other object type makes the cast throw InvalidCastException here instead of
		/// producing a response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Writes the PLAYERNAME string attribute and returns the same instance so calls chain, as
		/// in new
		/// LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES().Set_PLAYERNAME(name).Set_EXPANSION(exp).
		/// </summary>
		public LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES Set_PLAYERNAME( string value )
		{
			request.AddString("PLAYERNAME", value);
			return this;
		}
		/// <summary>
		/// EXPANSION is a string attribute here, in the game-result builders and in the SET_ELO
		/// builders. The SET_GUILD_ELO pair has no EXPANSION setter at all.
		/// </summary>
		public LogEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge-scoped twin of the class above, with the same event key and attributes. It is
	/// built on LogChallengeEventRequest and answered with LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// Only the base request type differs from the plain variant's constructor. The event key
		/// string is identical to its twin's, so editing one without the other would make the pair
		/// send different events.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES");
		}



		/// <summary>
		/// Wraps the reply as LogChallengeEventResponse, with the same GSData cast precondition as
		/// the plain variant: a non-GSData reply throws at the cast.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Writes challengeInstanceId, the one attribute that only the challenge variants carry.
		/// Its key is camelCase like eventKey, unlike the upper-case keys written by the Set_
		/// methods.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Uses the same PLAYERNAME key and string type as the plain variant, so code that fills
		/// one builder of the pair can be mirrored for the other.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES Set_PLAYERNAME( string value )
		{
			request.AddString("PLAYERNAME", value);
			return this;
		}
		public LogChallengeEventRequest_LEADERBOARD_FIND_RANKS_FOR_PLAYERNAMES Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LEADERBOARD_GAME_LOST. Its three attributes use the same keys and types as
	/// the LEADERBOARD_GAME_WON builders, so within this document the two events differ only by
	/// event key.
	/// </summary>
	public class LogEventRequest_LEADERBOARD_GAME_LOST : GSTypedRequest<LogEventRequest_LEADERBOARD_GAME_LOST, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_GAME_LOST() : base("LogEventRequest")
		{
			// Only the event key string distinguishes this constructor from the GAME_WON one;
			// swapping the two strings would swap which event each builder sends.
			request.AddString("eventKey", "LEADERBOARD_GAME_LOST");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// EXPANSION goes in as a string via AddString, while the other two attributes of this
		/// builder go in as numbers.
		/// </summary>
		public LogEventRequest_LEADERBOARD_GAME_LOST Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		/// <summary>
		/// SINGLEPLAYER is sent as a number through AddNumber with a long, not as a boolean. Any
		/// long is accepted, and nothing in this method restricts it to a flag range.
		/// </summary>
		public LogEventRequest_LEADERBOARD_GAME_LOST Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		/// <summary>
		/// COUNT is a long, and this method does no range check, so zero or negative values reach
		/// AddNumber unchanged.
		/// </summary>
		public LogEventRequest_LEADERBOARD_GAME_LOST Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of the GAME_LOST builder, keeping the same three attribute keys and types.
	/// </summary>
	public class LogChallengeEventRequest_LEADERBOARD_GAME_LOST : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_GAME_LOST, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_GAME_LOST() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_GAME_LOST");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Can be chained before or after the Set_ calls, because each setter writes only its own
		/// key and none reads another.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_GAME_LOST SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LEADERBOARD_GAME_LOST Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		/// <summary>
		/// The long type matches the plain variant, so the same numeric value can be passed to
		/// either builder of the pair.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_GAME_LOST Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		/// <summary>
		/// Same COUNT key as in the game-won and guild builders, always written as a number.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_GAME_LOST Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LEADERBOARD_GAME_WON. It has the same attribute set as GAME_LOST:
	/// EXPANSION as a string, and SINGLEPLAYER and COUNT as longs.
	/// </summary>
	public class LogEventRequest_LEADERBOARD_GAME_WON : GSTypedRequest<LogEventRequest_LEADERBOARD_GAME_WON, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_GAME_WON() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_GAME_WON");
		}
		
		/// <summary>
		/// Produces a LogEventResponse just as the other plain builders do, so callers handle win
		/// and loss replies with one response type.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LEADERBOARD_GAME_WON Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		/// <summary>
		/// Written with AddNumber like its GAME_LOST counterpart, so both events receive a numeric
		/// SINGLEPLAYER rather than text.
		/// </summary>
		public LogEventRequest_LEADERBOARD_GAME_WON Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		public LogEventRequest_LEADERBOARD_GAME_WON Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of GAME_WON. It adds only the challengeInstanceId setter to the plain
	/// variant's attributes.
	/// </summary>
	public class LogChallengeEventRequest_LEADERBOARD_GAME_WON : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_GAME_WON, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_GAME_WON() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_GAME_WON");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Writes challengeInstanceId under the same key as every other challenge builder in this
		/// document.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_GAME_WON SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LEADERBOARD_GAME_WON Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		public LogChallengeEventRequest_LEADERBOARD_GAME_WON Set_SINGLEPLAYER( long value )
		{
			request.AddNumber("SINGLEPLAYER", value);
			return this;
		}
		/// <summary>
		/// Each Set_ call returns this, so an unchained call still mutates the same request; the
		/// return value can be ignored.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_GAME_WON Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Builder for LEADERBOARD_SET_ELO. Besides EXPANSION it carries ELO and INCREASE as separate
	/// long attributes, where the game-result builders carry COUNT.
	/// </summary>
	public class LogEventRequest_LEADERBOARD_SET_ELO : GSTypedRequest<LogEventRequest_LEADERBOARD_SET_ELO, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_SET_ELO() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SET_ELO");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LEADERBOARD_SET_ELO Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		/// <summary>
		/// ELO and INCREASE are independent keys. Setting one neither sets nor clears the other, so
		/// a request may carry either, both or neither.
		/// </summary>
		public LogEventRequest_LEADERBOARD_SET_ELO Set_ELO( long value )
		{
			request.AddNumber("ELO", value);
			return this;
		}
		/// <summary>
		/// INCREASE is a long like ELO, so both reach the request as numbers through AddNumber.
		/// </summary>
		public LogEventRequest_LEADERBOARD_SET_ELO Set_INCREASE( long value )
		{
			request.AddNumber("INCREASE", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of SET_ELO, with the same three attribute keys plus challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_LEADERBOARD_SET_ELO : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_SET_ELO, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_SET_ELO() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SET_ELO");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Takes a plain string with no format check in this method, so the value passes to
		/// AddString as given.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_SET_ELO SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LEADERBOARD_SET_ELO Set_EXPANSION( string value )
		{
			request.AddString("EXPANSION", value);
			return this;
		}
		/// <summary>
		/// Mirrors the plain variant's ELO setter key for key and type for type.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_SET_ELO Set_ELO( long value )
		{
			request.AddNumber("ELO", value);
			return this;
		}
		/// <summary>
		/// Kept numeric, so callers pass a long rather than a formatted string.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_SET_ELO Set_INCREASE( long value )
		{
			request.AddNumber("INCREASE", value);
			return this;
		}
		
	}

	/// <summary>
	/// Builder for LEADERBOARD_SET_GUILD_ELO. Unlike LEADERBOARD_SET_ELO it has no EXPANSION
	/// setter, and it pairs ELO with COUNT rather than INCREASE.
	/// </summary>
	public class LogEventRequest_LEADERBOARD_SET_GUILD_ELO : GSTypedRequest<LogEventRequest_LEADERBOARD_SET_GUILD_ELO, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LEADERBOARD_SET_GUILD_ELO() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SET_GUILD_ELO");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Uses the same ELO key and long type as the SET_ELO builders; the event key alone
		/// separates the two.
		/// </summary>
		public LogEventRequest_LEADERBOARD_SET_GUILD_ELO Set_ELO( long value )
		{
			request.AddNumber("ELO", value);
			return this;
		}
		/// <summary>
		/// COUNT here uses the same key and type as in the game-result builders.
		/// </summary>
		public LogEventRequest_LEADERBOARD_SET_GUILD_ELO Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of SET_GUILD_ELO, also without an EXPANSION setter.
	/// </summary>
	public class LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO : GSTypedRequest<LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LEADERBOARD_SET_GUILD_ELO");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the challenge instance id alongside ELO and COUNT. No other attribute key changes
		/// between the twins.
		/// </summary>
		public LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO Set_ELO( long value )
		{
			request.AddNumber("ELO", value);
			return this;
		}
		public LogChallengeEventRequest_LEADERBOARD_SET_GUILD_ELO Set_COUNT( long value )
		{
			request.AddNumber("COUNT", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_ACCEPT. Every lobby builder in this document except LOBBY_CREATE
	/// identifies the lobby by a LOBBY_ID string, and this one sends nothing else.
	/// </summary>
	public class LogEventRequest_LOBBY_ACCEPT : GSTypedRequest<LogEventRequest_LOBBY_ACCEPT, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_ACCEPT() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_ACCEPT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// LOBBY_ID is written with AddString, so the lobby is identified by text rather than by a
		/// number.
		/// </summary>
		public LogEventRequest_LOBBY_ACCEPT Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_ACCEPT, adding only the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_ACCEPT : GSTypedRequest<LogChallengeEventRequest_LOBBY_ACCEPT, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_ACCEPT() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_ACCEPT");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_ACCEPT SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_ACCEPT Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// LOBBY_CREATE is the only lobby builder here with no LOBBY_ID setter; it sends a GAME_INFO
	/// object instead.
	/// </summary>
	public class LogEventRequest_LOBBY_CREATE : GSTypedRequest<LogEventRequest_LOBBY_CREATE, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_CREATE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_CREATE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// GAME_INFO is passed as GSData through AddObject, so a structured object goes into the
		/// request rather than a string or number.
		/// </summary>
		public LogEventRequest_LOBBY_CREATE Set_GAME_INFO( GSData value )
		{
			request.AddObject("GAME_INFO", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_CREATE, carrying GAME_INFO and the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_CREATE : GSTypedRequest<LogChallengeEventRequest_LOBBY_CREATE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_CREATE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_CREATE");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_CREATE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Takes the same GSData type as the plain variant, so one prepared object can be handed to
		/// either builder.
		/// </summary>
		public LogChallengeEventRequest_LOBBY_CREATE Set_GAME_INFO( GSData value )
		{
			request.AddObject("GAME_INFO", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_DECLINE. It has the same shape as LOBBY_ACCEPT, with a lone
	/// LOBBY_ID, and differs only in event key.
	/// </summary>
	public class LogEventRequest_LOBBY_DECLINE : GSTypedRequest<LogEventRequest_LOBBY_DECLINE, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_DECLINE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_DECLINE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_DECLINE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_DECLINE.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_DECLINE : GSTypedRequest<LogChallengeEventRequest_LOBBY_DECLINE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_DECLINE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_DECLINE");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_DECLINE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_DECLINE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_GET_GAMEINFO, which sends only LOBBY_ID. Its reply comes back as the
	/// generic LogEventResponse, since every builder in this document uses one of the two generic
	/// response types.
	/// </summary>
	public class LogEventRequest_LOBBY_GET_GAMEINFO : GSTypedRequest<LogEventRequest_LOBBY_GET_GAMEINFO, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_GET_GAMEINFO() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_GET_GAMEINFO");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_GET_GAMEINFO Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_GET_GAMEINFO, answered with LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_GET_GAMEINFO : GSTypedRequest<LogChallengeEventRequest_LOBBY_GET_GAMEINFO, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_GET_GAMEINFO() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_GET_GAMEINFO");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_GET_GAMEINFO SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_GET_GAMEINFO Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_INVITE. It carries two string keys, PLAYER_ID and LOBBY_ID, the same
	/// shape as LOBBY_KICK, so the two differ only in event key.
	/// </summary>
	public class LogEventRequest_LOBBY_INVITE : GSTypedRequest<LogEventRequest_LOBBY_INVITE, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_INVITE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_INVITE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// PLAYER_ID and LOBBY_ID are separate keys, and both must be set through their own calls
		/// for the request to carry both.
		/// </summary>
		public LogEventRequest_LOBBY_INVITE Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		public LogEventRequest_LOBBY_INVITE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_INVITE, with both string keys plus challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_INVITE : GSTypedRequest<LogChallengeEventRequest_LOBBY_INVITE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_INVITE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_INVITE");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_INVITE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_INVITE Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		public LogChallengeEventRequest_LOBBY_INVITE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_KICK, with the same PLAYER_ID and LOBBY_ID pair of string attributes
	/// as LOBBY_INVITE.
	/// </summary>
	public class LogEventRequest_LOBBY_KICK : GSTypedRequest<LogEventRequest_LOBBY_KICK, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_KICK() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_KICK");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_KICK Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		public LogEventRequest_LOBBY_KICK Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_KICK.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_KICK : GSTypedRequest<LogChallengeEventRequest_LOBBY_KICK, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_KICK() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_KICK");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_KICK SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_KICK Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		public LogChallengeEventRequest_LOBBY_KICK Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_LEAVE, which carries only LOBBY_ID.
	/// </summary>
	public class LogEventRequest_LOBBY_LEAVE : GSTypedRequest<LogEventRequest_LOBBY_LEAVE, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_LEAVE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_LEAVE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_LEAVE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_LEAVE.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_LEAVE : GSTypedRequest<LogChallengeEventRequest_LOBBY_LEAVE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_LEAVE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_LEAVE");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_LEAVE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_LEAVE Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_PLAYER_IS_READY. It pairs LOBBY_ID with a numeric IS_READY.
	/// </summary>
	public class LogEventRequest_LOBBY_PLAYER_IS_READY : GSTypedRequest<LogEventRequest_LOBBY_PLAYER_IS_READY, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_PLAYER_IS_READY() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_PLAYER_IS_READY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		/// <summary>
		/// IS_READY is a long sent through AddNumber, not a bool. Any long value is passed on,
		/// because this method checks no range.
		/// </summary>
		public LogEventRequest_LOBBY_PLAYER_IS_READY Set_IS_READY( long value )
		{
			request.AddNumber("IS_READY", value);
			return this;
		}
		public LogEventRequest_LOBBY_PLAYER_IS_READY Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_PLAYER_IS_READY, keeping IS_READY numeric.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_PLAYER_IS_READY : GSTypedRequest<LogChallengeEventRequest_LOBBY_PLAYER_IS_READY, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_PLAYER_IS_READY() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_PLAYER_IS_READY");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_PLAYER_IS_READY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_PLAYER_IS_READY Set_IS_READY( long value )
		{
			request.AddNumber("IS_READY", value);
			return this;
		}
		public LogChallengeEventRequest_LOBBY_PLAYER_IS_READY Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_START_GAME, which carries only LOBBY_ID.
	/// </summary>
	public class LogEventRequest_LOBBY_START_GAME : GSTypedRequest<LogEventRequest_LOBBY_START_GAME, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_START_GAME() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_START_GAME");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_START_GAME Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_START_GAME.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_START_GAME : GSTypedRequest<LogChallengeEventRequest_LOBBY_START_GAME, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_START_GAME() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_START_GAME");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_START_GAME SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_START_GAME Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Plain builder for LOBBY_UPDATE_GAME_INFO. It combines LOBBY_ID with GAME_INFO, the object
	/// attribute that LOBBY_CREATE sends without a lobby id.
	/// </summary>
	public class LogEventRequest_LOBBY_UPDATE_GAME_INFO : GSTypedRequest<LogEventRequest_LOBBY_UPDATE_GAME_INFO, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_LOBBY_UPDATE_GAME_INFO() : base("LogEventRequest")
		{
			request.AddString("eventKey", "LOBBY_UPDATE_GAME_INFO");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}

		public LogEventRequest_LOBBY_UPDATE_GAME_INFO Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		/// <summary>
		/// Writes GAME_INFO as an object via AddObject, like LOBBY_CREATE, so callers pass GSData
		/// rather than strings.
		/// </summary>
		public LogEventRequest_LOBBY_UPDATE_GAME_INFO Set_GAME_INFO( GSData value )
		{
			request.AddObject("GAME_INFO", value);
			return this;
		}
		
	}

	/// <summary>
	/// Challenge twin of LOBBY_UPDATE_GAME_INFO, carrying LOBBY_ID, GAME_INFO and the challenge
	/// instance id.
	/// </summary>
	public class LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO : GSTypedRequest<LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOBBY_UPDATE_GAME_INFO");
		}



		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO Set_LOBBY_ID( string value )
		{
			request.AddString("LOBBY_ID", value);
			return this;
		}
		/// <summary>
		/// Uses the same GSData type and GAME_INFO key as the plain variant and as both
		/// LOBBY_CREATE builders.
		/// </summary>
		public LogChallengeEventRequest_LOBBY_UPDATE_GAME_INFO Set_GAME_INFO( GSData value )
		{
			request.AddObject("GAME_INFO", value);
			return this;
		}
		
	}
	
}
