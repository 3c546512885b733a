/*
 * Builds typed requests that each send a LogEventRequest tagged with one fixed eventKey, plus
 * whatever named attributes its setters add. The constructor sets the request type and event key,
 * and each setter writes one string or number attribute into the inherited request data. Setters
 * return the same object so calls can be chained. BuildResponse wraps the server's reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Carries EMAIL, CODE and PASSWORD, all as strings. Nothing here checks that they are set or
	/// non-empty before the request goes out.
	/// </summary>
	public class LogEventRequest_ACCOUNT_CHANGE_PASSWORD : GSTypedRequest<LogEventRequest_ACCOUNT_CHANGE_PASSWORD, LogEventResponse>
	{
		/// <summary>
		/// Every class here passes the same request type string. The eventKey added next is the
		/// only thing that tells the classes' requests apart.
		/// </summary>
		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_CHANGE_PASSWORD");
		}
		
		/// <summary>
		/// The raw GSObject is cast to GSData for the LogEventResponse constructor. The response
		/// type is the same for every event in this file.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Returns this so calls chain, for example new
		/// LogEventRequest_ACCOUNT_CHANGE_PASSWORD().Set_EMAIL(e).Set_CODE(c).Set_PASSWORD(p).
		/// </summary>
		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD Set_EMAIL( string value )
		{
			request.AddString("EMAIL", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD Set_CODE( string value )
		{
			request.AddString("CODE", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD Set_PASSWORD( string value )
		{
			request.AddString("PASSWORD", value);
			return this;
		}
		
	}

	/// <summary>
	/// Takes only EMAIL. CODE and PASSWORD belong to the separate ACCOUNT_CHANGE_PASSWORD event.
	/// </summary>
	public class LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST : GSTypedRequest<LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_CHANGE_PASSWORD_REQUEST");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_ACCOUNT_CHANGE_PASSWORD_REQUEST Set_EMAIL( string value )
		{
			request.AddString("EMAIL", value);
			return this;
		}
		
	}

	public class LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID : GSTypedRequest<LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_GET_DETAILS_BY_ID");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// The player id is sent as a string attribute.
		/// </summary>
		public LogEventRequest_ACCOUNT_GET_DETAILS_BY_ID Set_PLAYER_ID( string value )
		{
			request.AddString("PLAYER_ID", value);
			return this;
		}
		
	}

	/// <summary>
	/// Has no setters, so the request carries only the eventKey.
	/// </summary>
	public class LogEventRequest_ACCOUNT_GET_PAYMENTWALL_INFOS : GSTypedRequest<LogEventRequest_ACCOUNT_GET_PAYMENTWALL_INFOS, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_GET_PAYMENTWALL_INFOS() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_GET_PAYMENTWALL_INFOS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

	}

	public class LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE : GSTypedRequest<LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_RESEND_ACTIVATION_CODE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// The attribute key here is the lower-case "email", unlike "EMAIL" in the password
		/// classes. Keys are sent exactly as written.
		/// </summary>
		public LogEventRequest_ACCOUNT_RESEND_ACTIVATION_CODE Set_email( string value )
		{
			request.AddString("email", value);
			return this;
		}
		
	}

	public class LogEventRequest_ACCOUNT_SET_BALANCE : GSTypedRequest<LogEventRequest_ACCOUNT_SET_BALANCE, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_SET_BALANCE() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_BALANCE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// MONEY goes through AddString, so the amount travels as text rather than as a number.
		/// </summary>
		public LogEventRequest_ACCOUNT_SET_BALANCE Set_MONEY( string value )
		{
			request.AddString("MONEY", value);
			return this;
		}
		
	}

	public class LogEventRequest_ACCOUNT_SET_COLOR : GSTypedRequest<LogEventRequest_ACCOUNT_SET_COLOR, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_SET_COLOR() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_COLOR");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// COLOR_INDEX and TIMESTAMP both go through AddNumber as long values.
		/// </summary>
		public LogEventRequest_ACCOUNT_SET_COLOR Set_COLOR_INDEX( long value )
		{
			request.AddNumber("COLOR_INDEX", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_SET_COLOR Set_TIMESTAMP( long value )
		{
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}

	public class LogEventRequest_ACCOUNT_SET_EYE_COLOR : GSTypedRequest<LogEventRequest_ACCOUNT_SET_EYE_COLOR, LogEventResponse>
	{
		public LogEventRequest_ACCOUNT_SET_EYE_COLOR() : base("LogEventRequest"){
			request.AddString("eventKey", "ACCOUNT_SET_EYE_COLOR");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Unlike ACCOUNT_SET_COLOR, this event identifies the colour by a string COLOR_ID.
		/// </summary>
		public LogEventRequest_ACCOUNT_SET_EYE_COLOR Set_COLOR_ID( string value )
		{
			request.AddString("COLOR_ID", value);
			return this;
		}
		
		public LogEventRequest_ACCOUNT_SET_EYE_COLOR Set_TIMESTAMP( long value )
		{
			request.AddNumber("TIMESTAMP", value);
			return this;
		}
		
	}

}
