/*
 * Builds typed server requests that each log one named script event. Every class fixes an
 * "eventKey" string in its constructor and offers chained setters that add more named fields to
 * the inherited request data. Most keys come in pairs: a form sent as "LogEventRequest" and a form
 * sent as "LogChallengeEventRequest", which adds a challengeInstanceId setter. The last class, for
 * PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE, has only the first form. The constructor runs first, then
 * any setters in any order; each setter returns the same instance. BuildResponse wraps a raw
 * response object in the matching LogEventResponse or LogChallengeEventResponse.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	/// <summary>
	/// The first generic argument is the class itself, so inherited fluent members return this
	/// concrete type. The second argument fixes LogEventResponse as the reply type produced by
	/// BuildResponse.
	/// </summary>
	public class LogEventRequest_MAIL_GET_LATEST_MAILS : GSTypedRequest<LogEventRequest_MAIL_GET_LATEST_MAILS,LogEventResponse>
	{
		/// <summary>
		/// The base constructor receives the request type name, and the event key is added straight
		/// after. So every instance carries the key before any setter can run. Only the literal
		/// decides which event is sent; the class name has no effect on it.
		/// </summary>
		public LogEventRequest_MAIL_GET_LATEST_MAILS() : base("LogEventRequest"){
			request.AddString("eventKey", "MAIL_GET_LATEST_MAILS");
		}
		/// <summary>
		/// Casts the raw object to GSData for the LogEventResponse constructor. An explicit
		/// reference cast throws InvalidCastException if the runtime object is not a GSData, so a
		/// mismatched object fails here rather than later.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds "INDEX" as a numeric field and returns this instance for chaining. Example: new
		/// LogEventRequest_MAIL_GET_LATEST_MAILS().Set_INDEX(2) holds eventKey
		/// "MAIL_GET_LATEST_MAILS" plus INDEX 2. This is the only place the field is added, so if
		/// the setter is never called the request has no INDEX at all.
		/// </summary>
		public LogEventRequest_MAIL_GET_LATEST_MAILS Set_INDEX( long value )
		{
			request.AddNumber("INDEX", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge-scoped twin of the class above. It uses the same event key but a different request
	/// type name, and its reply is typed as LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_MAIL_GET_LATEST_MAILS : GSTypedRequest<LogChallengeEventRequest_MAIL_GET_LATEST_MAILS,LogChallengeEventResponse>
	{
		/// <summary>
		/// Both forms pass the same key string, so they name the same event. Only the type name
		/// given to base differs between them.
		/// </summary>
		public LogChallengeEventRequest_MAIL_GET_LATEST_MAILS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MAIL_GET_LATEST_MAILS");
		}
		/// <summary>
		/// Same cast as the plain form, but it builds a LogChallengeEventResponse, so callers of
		/// this class get challenge-typed replies.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the "challengeInstanceId" string field. Apart from the type name, this field is
		/// what sets challenge forms apart from plain ones. It returns this, so it may be chained
		/// before or after Set_INDEX.
		/// </summary>
		public LogChallengeEventRequest_MAIL_GET_LATEST_MAILS SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Uses the same key and numeric type as the plain form, so an equal value gives the same
		/// field in either request.
		/// </summary>
		public LogChallengeEventRequest_MAIL_GET_LATEST_MAILS Set_INDEX( long value )
		{
			request.AddNumber("INDEX", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Request for the "MAIL_REMOVE_MAIL" key, sent as a plain LogEventRequest with a
	/// LogEventResponse reply.
	/// </summary>
	public class LogEventRequest_MAIL_REMOVE_MAIL : GSTypedRequest<LogEventRequest_MAIL_REMOVE_MAIL,LogEventResponse>
	{
		public LogEventRequest_MAIL_REMOVE_MAIL() : base("LogEventRequest"){
			request.AddString("eventKey", "MAIL_REMOVE_MAIL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stores "MESSAGE_ID" as a string, whereas INDEX in the mail-list request is numeric. Keep
		/// each key's value type the same in both twins so the event sees one shape.
		/// </summary>
		public LogEventRequest_MAIL_REMOVE_MAIL Set_MESSAGE_ID( string value )
		{
			request.AddString("MESSAGE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of MAIL_REMOVE_MAIL. It differs from the plain class only by its type name
	/// and the challengeInstanceId setter.
	/// </summary>
	public class LogChallengeEventRequest_MAIL_REMOVE_MAIL : GSTypedRequest<LogChallengeEventRequest_MAIL_REMOVE_MAIL,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MAIL_REMOVE_MAIL() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MAIL_REMOVE_MAIL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the challenge instance id string and returns this. This setter and Set_MESSAGE_ID
		/// may be called in either order.
		/// </summary>
		public LogChallengeEventRequest_MAIL_REMOVE_MAIL SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Same "MESSAGE_ID" string field as the plain form.
		/// </summary>
		public LogChallengeEventRequest_MAIL_REMOVE_MAIL Set_MESSAGE_ID( string value )
		{
			request.AddString("MESSAGE_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// This request has no setters, so constructing it yields a complete request holding only the
	/// event key.
	/// </summary>
	public class LogEventRequest_MAINTAINANCE_TESTCALL : GSTypedRequest<LogEventRequest_MAINTAINANCE_TESTCALL,LogEventResponse>
	{
		public LogEventRequest_MAINTAINANCE_TESTCALL() : base("LogEventRequest"){
			// The server compares event keys as exact strings, so this literal must match the
			// event name character for character.
			request.AddString("eventKey", "MAINTAINANCE_TESTCALL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the no-argument test event. Its only extra field is challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_MAINTAINANCE_TESTCALL : GSTypedRequest<LogChallengeEventRequest_MAINTAINANCE_TESTCALL,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MAINTAINANCE_TESTCALL() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MAINTAINANCE_TESTCALL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Chaining returns the same instance, so the request can be built in one expression and
		/// still carry the challenge id.
		/// </summary>
		public LogChallengeEventRequest_MAINTAINANCE_TESTCALL SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Another parameterless plain request. Its key literal is a separate string from the previous
	/// test call, so the two requests target different events.
	/// </summary>
	public class LogEventRequest_MAINTAINANCE_TESTCALL2 : GSTypedRequest<LogEventRequest_MAINTAINANCE_TESTCALL2,LogEventResponse>
	{
		public LogEventRequest_MAINTAINANCE_TESTCALL2() : base("LogEventRequest"){
			request.AddString("eventKey", "MAINTAINANCE_TESTCALL2");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the second test call, built the same way as the first.
	/// </summary>
	public class LogChallengeEventRequest_MAINTAINANCE_TESTCALL2 : GSTypedRequest<LogChallengeEventRequest_MAINTAINANCE_TESTCALL2,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MAINTAINANCE_TESTCALL2() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MAINTAINANCE_TESTCALL2");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_MAINTAINANCE_TESTCALL2 SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Plain request for the "MAINTENANCE_REMOVE_PROMOS" key. It takes no parameters beyond the
	/// key.
	/// </summary>
	public class LogEventRequest_MAINTENANCE_REMOVE_PROMOS : GSTypedRequest<LogEventRequest_MAINTENANCE_REMOVE_PROMOS,LogEventResponse>
	{
		public LogEventRequest_MAINTENANCE_REMOVE_PROMOS() : base("LogEventRequest"){
			// The prefix of this key differs from the two test-call keys above, so they are not
			// interchangeable and each literal must stay as written.
			request.AddString("eventKey", "MAINTENANCE_REMOVE_PROMOS");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the promo-removal event, with a challengeInstanceId setter and no other
	/// fields.
	/// </summary>
	public class LogChallengeEventRequest_MAINTENANCE_REMOVE_PROMOS : GSTypedRequest<LogChallengeEventRequest_MAINTENANCE_REMOVE_PROMOS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MAINTENANCE_REMOVE_PROMOS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MAINTENANCE_REMOVE_PROMOS");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_MAINTENANCE_REMOVE_PROMOS SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Plain request for "GAME_PLAYER_RECONNECT". The constructor alone builds the full request.
	/// </summary>
	public class LogEventRequest_GAME_PLAYER_RECONNECT : GSTypedRequest<LogEventRequest_GAME_PLAYER_RECONNECT,LogEventResponse>
	{
		public LogEventRequest_GAME_PLAYER_RECONNECT() : base("LogEventRequest"){
			request.AddString("eventKey", "GAME_PLAYER_RECONNECT");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the reconnect event. Supplying a challenge instance id is optional at this
	/// level.
	/// </summary>
	public class LogChallengeEventRequest_GAME_PLAYER_RECONNECT : GSTypedRequest<LogChallengeEventRequest_GAME_PLAYER_RECONNECT,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GAME_PLAYER_RECONNECT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GAME_PLAYER_RECONNECT");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_GAME_PLAYER_RECONNECT SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Plain request for "MATCH_CANCEL". Its one parameter is a structured object rather than a
	/// scalar.
	/// </summary>
	public class LogEventRequest_MATCH_CANCEL : GSTypedRequest<LogEventRequest_MATCH_CANCEL,LogEventResponse>
	{
		public LogEventRequest_MATCH_CANCEL() : base("LogEventRequest"){
			request.AddString("eventKey", "MATCH_CANCEL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// AddObject stores the whole GSData under "GAMEINFO" as one nested value, not as separate
		/// top-level fields. Example: data holding fields a and b ends up inside GAMEINFO next to
		/// eventKey. It returns this for chaining.
		/// </summary>
		public LogEventRequest_MATCH_CANCEL Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of MATCH_CANCEL. It carries GAMEINFO and may also carry challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_MATCH_CANCEL : GSTypedRequest<LogChallengeEventRequest_MATCH_CANCEL,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MATCH_CANCEL() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MATCH_CANCEL");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_MATCH_CANCEL SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Same nested "GAMEINFO" field as the plain form. The same GSData gives the same nested
		/// shape in either request.
		/// </summary>
		public LogChallengeEventRequest_MATCH_CANCEL Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "MATCH_REGISTER_FOR_AUTOMATCH". It is built exactly like the cancel
	/// request: key first, then an optional GAMEINFO object.
	/// </summary>
	public class LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH : GSTypedRequest<LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH,LogEventResponse>
	{
		public LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH() : base("LogEventRequest"){
			request.AddString("eventKey", "MATCH_REGISTER_FOR_AUTOMATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Nests the caller's GSData under "GAMEINFO". The three match requests share this key name
		/// and setter shape.
		/// </summary>
		public LogEventRequest_MATCH_REGISTER_FOR_AUTOMATCH Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the automatch registration, adding the challengeInstanceId setter.
	/// </summary>
	public class LogChallengeEventRequest_MATCH_REGISTER_FOR_AUTOMATCH : GSTypedRequest<LogChallengeEventRequest_MATCH_REGISTER_FOR_AUTOMATCH,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_AUTOMATCH() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MATCH_REGISTER_FOR_AUTOMATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_AUTOMATCH SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Adds the same "GAMEINFO" object field; it can be chained with SetChallengeInstanceId in
		/// either order.
		/// </summary>
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_AUTOMATCH Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "MATCH_REGISTER_FOR_QUICKMATCH". Apart from its key literal, it matches
	/// the automatch class.
	/// </summary>
	public class LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH : GSTypedRequest<LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH,LogEventResponse>
	{
		public LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH() : base("LogEventRequest"){
			request.AddString("eventKey", "MATCH_REGISTER_FOR_QUICKMATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Nests GAMEINFO in the same way as the other match events, so one builder for the
		/// game-info object can feed all three.
		/// </summary>
		public LogEventRequest_MATCH_REGISTER_FOR_QUICKMATCH Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the quickmatch registration.
	/// </summary>
	public class LogChallengeEventRequest_MATCH_REGISTER_FOR_QUICKMATCH : GSTypedRequest<LogChallengeEventRequest_MATCH_REGISTER_FOR_QUICKMATCH,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_QUICKMATCH() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "MATCH_REGISTER_FOR_QUICKMATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_QUICKMATCH SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Same GAMEINFO object setter as the plain quickmatch form.
		/// </summary>
		public LogChallengeEventRequest_MATCH_REGISTER_FOR_QUICKMATCH Set_GAMEINFO( GSData value )
		{
			request.AddObject("GAMEINFO", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "META_TUTORIAL_GET_PROGRESS". It takes no parameters.
	/// </summary>
	public class LogEventRequest_META_TUTORIAL_GET_PROGRESS : GSTypedRequest<LogEventRequest_META_TUTORIAL_GET_PROGRESS,LogEventResponse>
	{
		public LogEventRequest_META_TUTORIAL_GET_PROGRESS() : base("LogEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_GET_PROGRESS");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the tutorial-progress query, adding only challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_META_TUTORIAL_GET_PROGRESS : GSTypedRequest<LogChallengeEventRequest_META_TUTORIAL_GET_PROGRESS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_META_TUTORIAL_GET_PROGRESS() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_GET_PROGRESS");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_META_TUTORIAL_GET_PROGRESS SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Plain request for "META_TUTORIAL_RESET". It takes no parameters, so it needs only
	/// construction.
	/// </summary>
	public class LogEventRequest_META_TUTORIAL_RESET : GSTypedRequest<LogEventRequest_META_TUTORIAL_RESET,LogEventResponse>
	{
		public LogEventRequest_META_TUTORIAL_RESET() : base("LogEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_RESET");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
	}
	
	/// <summary>
	/// Challenge form of the tutorial reset.
	/// </summary>
	public class LogChallengeEventRequest_META_TUTORIAL_RESET : GSTypedRequest<LogChallengeEventRequest_META_TUTORIAL_RESET,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_META_TUTORIAL_RESET() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_RESET");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_META_TUTORIAL_RESET SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
	
	/// <summary>
	/// Plain request for "META_TUTORIAL_STARTED". It carries one string parameter.
	/// </summary>
	public class LogEventRequest_META_TUTORIAL_STARTED : GSTypedRequest<LogEventRequest_META_TUTORIAL_STARTED,LogEventResponse>
	{
		public LogEventRequest_META_TUTORIAL_STARTED() : base("LogEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_STARTED");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds "TUTORIAL_ID" as a string and returns this. If it is not called, the request holds
		/// only the event key.
		/// </summary>
		public LogEventRequest_META_TUTORIAL_STARTED Set_TUTORIAL_ID( string value )
		{
			request.AddString("TUTORIAL_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the tutorial-started event, adding challengeInstanceId next to
	/// TUTORIAL_ID.
	/// </summary>
	public class LogChallengeEventRequest_META_TUTORIAL_STARTED : GSTypedRequest<LogChallengeEventRequest_META_TUTORIAL_STARTED,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_META_TUTORIAL_STARTED() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "META_TUTORIAL_STARTED");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_META_TUTORIAL_STARTED SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Same "TUTORIAL_ID" string field as the plain form.
		/// </summary>
		public LogChallengeEventRequest_META_TUTORIAL_STARTED Set_TUTORIAL_ID( string value )
		{
			request.AddString("TUTORIAL_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "PAYMENT_BUY_STEAM_GOOD". It has five optional setters, each adding one
	/// field and returning this.
	/// </summary>
	public class LogEventRequest_PAYMENT_BUY_STEAM_GOOD : GSTypedRequest<LogEventRequest_PAYMENT_BUY_STEAM_GOOD,LogEventResponse>
	{
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD() : base("LogEventRequest"){
			request.AddString("eventKey", "PAYMENT_BUY_STEAM_GOOD");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds "GOOD_ID" as a string. Like every setter here, it can be called in any position in
		/// the chain.
		/// </summary>
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD Set_GOOD_ID( string value )
		{
			request.AddString("GOOD_ID", value);
			return this;
		}
		
		/// <summary>
		/// LIVE_PAYMENT is the only numeric field among this request's five setters; the other four
		/// take strings. A long value is added as a number, so it is not quoted text.
		/// </summary>
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		/// <summary>
		/// Adds "LANGUAGE" as a plain string. No format is checked here.
		/// </summary>
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD Set_LANGUAGE( string value )
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
		
		/// <summary>
		/// Adds "STEAM_ID" as a string, not a number, so the value is sent exactly as given with no
		/// numeric conversion.
		/// </summary>
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD Set_STEAM_ID( string value )
		{
			request.AddString("STEAM_ID", value);
			return this;
		}
		
		/// <summary>
		/// Adds "GOOD_DESCRIPTION" as a string. Example chain: Set_GOOD_ID("x").Set_LIVE_PAYMENT(1)
		/// gives the fields eventKey, GOOD_ID "x" and LIVE_PAYMENT 1.
		/// </summary>
		public LogEventRequest_PAYMENT_BUY_STEAM_GOOD Set_GOOD_DESCRIPTION( string value )
		{
			request.AddString("GOOD_DESCRIPTION", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the buy event. It has the same five setters plus SetChallengeInstanceId,
	/// six in all.
	/// </summary>
	public class LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD : GSTypedRequest<LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "PAYMENT_BUY_STEAM_GOOD");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD Set_GOOD_ID( string value )
		{
			request.AddString("GOOD_ID", value);
			return this;
		}
		
		/// <summary>
		/// Uses the same numeric LIVE_PAYMENT key as the plain form, so both forms pass the value
		/// with the same type.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD Set_LANGUAGE( string value )
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD Set_STEAM_ID( string value )
		{
			request.AddString("STEAM_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_BUY_STEAM_GOOD Set_GOOD_DESCRIPTION( string value )
		{
			request.AddString("GOOD_DESCRIPTION", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "PAYMENT_FINALIZE_STEAM_BUY". It has two setters: a numeric LIVE_PAYMENT
	/// and a string ORDER_ID.
	/// </summary>
	public class LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY : GSTypedRequest<LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY,LogEventResponse>
	{
		public LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY() : base("LogEventRequest"){
			request.AddString("eventKey", "PAYMENT_FINALIZE_STEAM_BUY");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Same LIVE_PAYMENT key and long type as in the buy request, so one value can be passed
		/// unchanged to both steps.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		/// <summary>
		/// Adds "ORDER_ID" as a string. The value is supplied by the caller; nothing in this class
		/// links it to an earlier request.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_STEAM_BUY Set_ORDER_ID( string value )
		{
			request.AddString("ORDER_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the order finalization, adding challengeInstanceId to the two payment
	/// fields.
	/// </summary>
	public class LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY : GSTypedRequest<LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "PAYMENT_FINALIZE_STEAM_BUY");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		/// <summary>
		/// Same "ORDER_ID" string field as the plain form.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_FINALIZE_STEAM_BUY Set_ORDER_ID( string value )
		{
			request.AddString("ORDER_ID", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "PAYMENT_FINALIZE_UNITY_BUY". Its four setters are LIVE_PAYMENT (numeric)
	/// and TRANSACTION_ID, PRODUCT_ID and PROVIDER (strings).
	/// </summary>
	public class LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY : GSTypedRequest<LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY,LogEventResponse>
	{
		public LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY() : base("LogEventRequest"){
			request.AddString("eventKey", "PAYMENT_FINALIZE_UNITY_BUY");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The same numeric LIVE_PAYMENT key as the other payment events, with the same long
		/// parameter type.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		/// <summary>
		/// Adds "TRANSACTION_ID" as a string field and returns this for chaining.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_TRANSACTION_ID( string value )
		{
			request.AddString("TRANSACTION_ID", value);
			return this;
		}
		
		/// <summary>
		/// Adds "PRODUCT_ID" as a string. The payment-wall price request below reuses this exact
		/// key name.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_PRODUCT_ID( string value )
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}
		
		/// <summary>
		/// Adds "PROVIDER" as a string. Its contents are passed through without any checks.
		/// </summary>
		public LogEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_PROVIDER( string value )
		{
			request.AddString("PROVIDER", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Challenge form of the purchase finalization. It adds challengeInstanceId next to the four
	/// payment fields.
	/// </summary>
	public class LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY : GSTypedRequest<LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "PAYMENT_FINALIZE_UNITY_BUY");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY SetChallengeInstanceId(string challengeInstanceId){ 
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_LIVE_PAYMENT( long value )
		{
			request.AddNumber("LIVE_PAYMENT", value);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_TRANSACTION_ID( string value )
		{
			request.AddString("TRANSACTION_ID", value);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_PRODUCT_ID( string value )
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}
		
		/// <summary>
		/// Same "PROVIDER" string field as the plain form. The challenge form has the same set of
		/// payment setters as the plain one.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_FINALIZE_UNITY_BUY Set_PROVIDER( string value )
		{
			request.AddString("PROVIDER", value);
			return this;
		}
		
	}
	
	/// <summary>
	/// Plain request for "PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE". It is the one key in this file
	/// with no LogChallengeEventRequest counterpart.
	/// </summary>
	public class LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE : GSTypedRequest<LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE,LogEventResponse>
	{
		public LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE() : base("LogEventRequest"){
			request.AddString("eventKey", "PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds "PRODUCT_ID" as a string, the same key name used by the purchase-finalization
		/// requests.
		/// </summary>
		public LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE Set_PRODUCT_ID( string value )
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}
		
		/// <summary>
		/// Adds "COUNTRY_CODE" as a string. Its format is not checked, so any text is sent as
		/// given.
		/// </summary>
		public LogEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE Set_COUNTRY_CODE( string value )
		{
			request.AddString("COUNTRY_CODE", value);
			return this;
		}
		
	}
	
}
