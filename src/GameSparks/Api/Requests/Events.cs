/*
 * Builds typed requests for custom server events, with one class for each event key and request
 * kind. Each constructor passes the request type name, either "LogEventRequest" or
 * "LogChallengeEventRequest", to the GSTypedRequest base. It then stores its fixed eventKey in the
 * inherited request object, so the key is present before any setter runs. Set_ methods add named
 * attributes to that same object and return this, so calls can be chained after construction.
 * Challenge classes also take a challengeInstanceId and build a LogChallengeEventResponse, while
 * plain classes build a LogEventResponse; both wrap the raw reply after casting it to GSData.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	/// <summary>
	/// The first generic argument is the class itself, so the inherited members are typed to it,
	/// and the second names the response BuildResponse must return; a challenge request pairs with
	/// LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE : GSTypedRequest<LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE, LogChallengeEventResponse>
	{
		/// <summary>
		/// The name passed to base selects the request kind and must agree with the response type
		/// in the generic arguments; a mismatch would put a challenge event behind a plain response
		/// wrapper.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE() : 
				base("LogChallengeEventRequest")
		{
			// Writing eventKey in the constructor means no instance can exist without it; changing
			// this literal sends a different event key while keeping the same setters.
			request.AddString("eventKey", "PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE");
		}
		
		/// <summary>
		/// Turns the raw reply into the response type declared for the class; if the reply object
		/// were not compatible with GSData, the cast would throw InvalidCastException here.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Nothing forces this call, so a caller that skips it sends the event with eventKey and
		/// the named attributes only.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The value is stored under the exact attribute name PRODUCT_ID with no format or empty
		/// check at this level.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE Set_PRODUCT_ID(string value)
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}
		
		/// <summary>
		/// Because every setter returns this, calls chain in any order, for example
		/// SetChallengeInstanceId(id).Set_PRODUCT_ID(p).Set_COUNTRY_CODE(c) on a new instance.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_PAYMENTWALL_PRODUCT_PRICE Set_COUNTRY_CODE(string value)
		{
			request.AddString("COUNTRY_CODE", value);
			return this;
		}
	}

	/// <summary>
	/// Plain form of the event: it is built with "LogEventRequest", answered by LogEventResponse,
	/// and has no challenge instance setter.
	/// </summary>
	public class LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE : GSTypedRequest<LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE, LogEventResponse>
	{
		public LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE() : 
				base("LogEventRequest")
		{
			// The key literal matches the challenge class further down, so both classes send the
			// same eventKey through different request kinds.
			request.AddString("eventKey", "PAYMENT_GET_STEAM_PRODUCT_PRICE");
		}
		
		/// <summary>
		/// Same wrapping as in the challenge classes, but the result is a LogEventResponse to match
		/// the second generic argument.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Attribute names are plain string literals, so a typo here compiles and only changes the
		/// attribute name that is sent.
		/// </summary>
		public LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE Set_PRODUCT_ID(string value)
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}

		/// <summary>
		/// STEAM_ID is added as its own string attribute alongside PRODUCT_ID; either setter may be
		/// left out.
		/// </summary>
		public LogEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE Set_STEAM_ID(string value)
		{
			request.AddString("STEAM_ID", value);
			return this;
		}
	}

	/// <summary>
	/// Sends the same event key as the class above as a challenge event, which adds
	/// SetChallengeInstanceId and yields LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE : GSTypedRequest<LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "PAYMENT_GET_STEAM_PRODUCT_PRICE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Stored under challengeInstanceId, next to eventKey, in the same inherited request
		/// object.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE Set_PRODUCT_ID(string value)
		{
			request.AddString("PRODUCT_ID", value);
			return this;
		}

		/// <summary>
		/// Mirrors the plain class's STEAM_ID setter but returns the challenge type, so chaining
		/// stays on this class.
		/// </summary>
		public LogChallengeEventRequest_PAYMENT_GET_STEAM_PRODUCT_PRICE Set_STEAM_ID(string value)
		{
			request.AddString("STEAM_ID", value);
			return this;
		}
	}

	/// <summary>
	/// Its single setter takes a language string, added under LANGUAGE.
	/// </summary>
	public class LogEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS : GSTypedRequest<LogEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS, LogEventResponse>
	{
		public LogEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS() : 
				base("LogEventRequest")
		{
			// The constructor adds only eventKey; LANGUAGE appears in the request only if
			// Set_LANGUAGE is called.
			request.AddString("eventKey", "PROMOTION_GET_PLAYERS_PROMOTIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The language value goes through unchanged; its format is not checked here.
		/// </summary>
		public LogEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge counterpart: the same LANGUAGE attribute plus the challenge instance identifier.
	/// </summary>
	public class LogChallengeEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS : GSTypedRequest<LogChallengeEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "PROMOTION_GET_PLAYERS_PROMOTIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Call this before sending if the event must be tied to a challenge; order relative to
		/// Set_LANGUAGE does not matter.
		/// </summary>
		public LogChallengeEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Identical attribute name to the plain class, so both variants send LANGUAGE the same
		/// way.
		/// </summary>
		public LogChallengeEventRequest_PROMOTION_GET_PLAYERS_PROMOTIONS Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Carries one string attribute, CODE, next to the fixed eventKey.
	/// </summary>
	public class LogEventRequest_PROMOTION_SEND_CODE : GSTypedRequest<LogEventRequest_PROMOTION_SEND_CODE, LogEventResponse>
	{
		public LogEventRequest_PROMOTION_SEND_CODE() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "PROMOTION_SEND_CODE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The code string is added as given; trimming or case changes would have to happen before
		/// this call.
		/// </summary>
		public LogEventRequest_PROMOTION_SEND_CODE Set_CODE(string value)
		{
			request.AddString("CODE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge variant of the same key; besides CODE it can carry challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_PROMOTION_SEND_CODE : GSTypedRequest<LogChallengeEventRequest_PROMOTION_SEND_CODE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PROMOTION_SEND_CODE() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "PROMOTION_SEND_CODE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PROMOTION_SEND_CODE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Returns this challenge type rather than the plain one, so a chain started on this class
		/// keeps its challenge setters.
		/// </summary>
		public LogChallengeEventRequest_PROMOTION_SEND_CODE Set_CODE(string value)
		{
			request.AddString("CODE", value);
			return this;
		}
	}

	/// <summary>
	/// The one extra attribute is ID, set through Set_ID.
	/// </summary>
	public class LogEventRequest_PROMOTION_SHOWN : GSTypedRequest<LogEventRequest_PROMOTION_SHOWN, LogEventResponse>
	{
		public LogEventRequest_PROMOTION_SHOWN() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "PROMOTION_SHOWN");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// ID is sent as a string even when it holds a number, because AddString is the only call
		/// used.
		/// </summary>
		public LogEventRequest_PROMOTION_SHOWN Set_ID(string value)
		{
			request.AddString("ID", value);
			return this;
		}
	}

	/// <summary>
	/// Same key and ID attribute as the plain class, sent with "LogChallengeEventRequest".
	/// </summary>
	public class LogChallengeEventRequest_PROMOTION_SHOWN : GSTypedRequest<LogChallengeEventRequest_PROMOTION_SHOWN, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PROMOTION_SHOWN() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "PROMOTION_SHOWN");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PROMOTION_SHOWN SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_PROMOTION_SHOWN Set_ID(string value)
		{
			request.AddString("ID", value);
			return this;
		}
	}

	/// <summary>
	/// The request carries only eventKey and an optional LANGUAGE attribute.
	/// </summary>
	public class LogEventRequest_SERVERNEWS_GET : GSTypedRequest<LogEventRequest_SERVERNEWS_GET, LogEventResponse>
	{
		public LogEventRequest_SERVERNEWS_GET() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SERVERNEWS_GET");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Leaving this unset sends no LANGUAGE attribute at all, since the constructor does not
		/// add one.
		/// </summary>
		public LogEventRequest_SERVERNEWS_GET Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form with the same LANGUAGE attribute; its reply is wrapped as
	/// LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_SERVERNEWS_GET : GSTypedRequest<LogChallengeEventRequest_SERVERNEWS_GET, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SERVERNEWS_GET() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SERVERNEWS_GET");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SERVERNEWS_GET SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Follows the same chaining rule as the other setters: it writes to the shared request
		/// object and returns this.
		/// </summary>
		public LogChallengeEventRequest_SERVERNEWS_GET Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Takes no attributes, so a new instance already holds everything this class can add.
	/// </summary>
	public class LogEventRequest_SERVERNEWS_MARK_SEEN : GSTypedRequest<LogEventRequest_SERVERNEWS_MARK_SEEN, LogEventResponse>
	{
		public LogEventRequest_SERVERNEWS_MARK_SEEN() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SERVERNEWS_MARK_SEEN");
		}
		
		/// <summary>
		/// With no setters, BuildResponse is the only member besides the constructor.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}

	/// <summary>
	/// Adds the challenge instance identifier and nothing else to the key-only request above.
	/// </summary>
	public class LogChallengeEventRequest_SERVERNEWS_MARK_SEEN : GSTypedRequest<LogChallengeEventRequest_SERVERNEWS_MARK_SEEN, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SERVERNEWS_MARK_SEEN() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SERVERNEWS_MARK_SEEN");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The only setter here; without it the request matches the plain version except for the
		/// request type name.
		/// </summary>
		public LogChallengeEventRequest_SERVERNEWS_MARK_SEEN SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}

	/// <summary>
	/// Has one string attribute, PWD, added through Set_PWD.
	/// </summary>
	public class LogEventRequest_SERVER_RESET : GSTypedRequest<LogEventRequest_SERVER_RESET, LogEventResponse>
	{
		public LogEventRequest_SERVER_RESET() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SERVER_RESET");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The value is stored as given under PWD; the class does not transform or hide it.
		/// </summary>
		public LogEventRequest_SERVER_RESET Set_PWD(string value)
		{
			request.AddString("PWD", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form carrying the same PWD attribute plus challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_SERVER_RESET : GSTypedRequest<LogChallengeEventRequest_SERVER_RESET, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SERVER_RESET() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SERVER_RESET");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SERVER_RESET SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Same attribute name as in the plain class, so both forms send PWD identically.
		/// </summary>
		public LogChallengeEventRequest_SERVER_RESET Set_PWD(string value)
		{
			request.AddString("PWD", value);
			return this;
		}
	}

	/// <summary>
	/// Its single attribute, OFFERCODE, goes next to the fixed eventKey.
	/// </summary>
	public class LogEventRequest_SHOP_BUY_OFFER : GSTypedRequest<LogEventRequest_SHOP_BUY_OFFER, LogEventResponse>
	{
		public LogEventRequest_SHOP_BUY_OFFER() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SHOP_BUY_OFFER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// OFFERCODE is a free string; no allowed values are enforced here.
		/// </summary>
		public LogEventRequest_SHOP_BUY_OFFER Set_OFFERCODE(string value)
		{
			request.AddString("OFFERCODE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form of the same key with the same OFFERCODE attribute.
	/// </summary>
	public class LogChallengeEventRequest_SHOP_BUY_OFFER : GSTypedRequest<LogChallengeEventRequest_SHOP_BUY_OFFER, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SHOP_BUY_OFFER() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SHOP_BUY_OFFER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOP_BUY_OFFER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Returns the challenge type so it can follow SetChallengeInstanceId in a chain.
		/// </summary>
		public LogChallengeEventRequest_SHOP_BUY_OFFER Set_OFFERCODE(string value)
		{
			request.AddString("OFFERCODE", value);
			return this;
		}
	}

	/// <summary>
	/// Takes one attribute, COLLECTION_ID, through its only setter.
	/// </summary>
	public class LogEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION : GSTypedRequest<LogEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION, LogEventResponse>
	{
		public LogEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SHOP_FIND_CATEGORY_WITH_SET_COLLECTION");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The identifier is added as a string under COLLECTION_ID.
		/// </summary>
		public LogEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION Set_COLLECTION_ID(string value)
		{
			request.AddString("COLLECTION_ID", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge counterpart with the same COLLECTION_ID attribute.
	/// </summary>
	public class LogChallengeEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION : GSTypedRequest<LogChallengeEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SHOP_FIND_CATEGORY_WITH_SET_COLLECTION");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Same attribute name as the plain class, returning this challenge type.
		/// </summary>
		public LogChallengeEventRequest_SHOP_FIND_CATEGORY_WITH_SET_COLLECTION Set_COLLECTION_ID(string value)
		{
			request.AddString("COLLECTION_ID", value);
			return this;
		}
	}

	/// <summary>
	/// Has no setters, so every instance sends the same eventKey and nothing else.
	/// </summary>
	public class LogEventRequest_SHOP_GET_CATEGORIES : GSTypedRequest<LogEventRequest_SHOP_GET_CATEGORIES, LogEventResponse>
	{
		public LogEventRequest_SHOP_GET_CATEGORIES() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SHOP_GET_CATEGORIES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}

	/// <summary>
	/// Challenge form of the key-only request; only challengeInstanceId can be added.
	/// </summary>
	public class LogChallengeEventRequest_SHOP_GET_CATEGORIES : GSTypedRequest<LogChallengeEventRequest_SHOP_GET_CATEGORIES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SHOP_GET_CATEGORIES() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SHOP_GET_CATEGORIES");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOP_GET_CATEGORIES SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}

	/// <summary>
	/// Its only setter adds CATEGORY.
	/// </summary>
	public class LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY : GSTypedRequest<LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY, LogEventResponse>
	{
		public LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SHOP_PRODUCTS_FOR_CATEGORY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The category string goes through unchanged under the name CATEGORY.
		/// </summary>
		public LogEventRequest_SHOP_PRODUCTS_FOR_CATEGORY Set_CATEGORY(string value)
		{
			request.AddString("CATEGORY", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form with the same CATEGORY attribute.
	/// </summary>
	public class LogChallengeEventRequest_SHOP_PRODUCTS_FOR_CATEGORY : GSTypedRequest<LogChallengeEventRequest_SHOP_PRODUCTS_FOR_CATEGORY, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SHOP_PRODUCTS_FOR_CATEGORY() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SHOP_PRODUCTS_FOR_CATEGORY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOP_PRODUCTS_FOR_CATEGORY SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_SHOP_PRODUCTS_FOR_CATEGORY Set_CATEGORY(string value)
		{
			request.AddString("CATEGORY", value);
			return this;
		}
	}

	/// <summary>
	/// Key-only request like SHOP_GET_CATEGORIES: the constructor adds everything this class can
	/// send.
	/// </summary>
	public class LogEventRequest_SHOP_GET_EXTERNAL_PRODUCTS : GSTypedRequest<LogEventRequest_SHOP_GET_EXTERNAL_PRODUCTS, LogEventResponse>
	{
		public LogEventRequest_SHOP_GET_EXTERNAL_PRODUCTS() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "SHOP_GET_EXTERNAL_PRODUCTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}

	/// <summary>
	/// Challenge form of the key-only request; the instance identifier is its sole optional
	/// attribute.
	/// </summary>
	public class LogChallengeEventRequest_SHOP_GET_EXTERNAL_PRODUCTS : GSTypedRequest<LogChallengeEventRequest_SHOP_GET_EXTERNAL_PRODUCTS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SHOP_GET_EXTERNAL_PRODUCTS() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SHOP_GET_EXTERNAL_PRODUCTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOP_GET_EXTERNAL_PRODUCTS SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}

	/// <summary>
	/// The eventKey is the whole payload, since the class declares no setters.
	/// </summary>
	public class LogEventRequest_TERMS_ACCEPT_AGB : GSTypedRequest<LogEventRequest_TERMS_ACCEPT_AGB, LogEventResponse>
	{
		public LogEventRequest_TERMS_ACCEPT_AGB() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "TERMS_ACCEPT_AGB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}

	/// <summary>
	/// Challenge form of the same key; challengeInstanceId is the only attribute it can add.
	/// </summary>
	public class LogChallengeEventRequest_TERMS_ACCEPT_AGB : GSTypedRequest<LogChallengeEventRequest_TERMS_ACCEPT_AGB, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TERMS_ACCEPT_AGB() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "TERMS_ACCEPT_AGB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_TERMS_ACCEPT_AGB SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}

	/// <summary>
	/// Key-only request with the same shape as TERMS_ACCEPT_AGB but a different eventKey literal.
	/// </summary>
	public class LogEventRequest_TERMS_ACCEPT_TOS : GSTypedRequest<LogEventRequest_TERMS_ACCEPT_TOS, LogEventResponse>
	{
		public LogEventRequest_TERMS_ACCEPT_TOS() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "TERMS_ACCEPT_TOS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}

	/// <summary>
	/// Challenge form; apart from the key it matches the TERMS_ACCEPT_AGB challenge class.
	/// </summary>
	public class LogChallengeEventRequest_TERMS_ACCEPT_TOS : GSTypedRequest<LogChallengeEventRequest_TERMS_ACCEPT_TOS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TERMS_ACCEPT_TOS() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "TERMS_ACCEPT_TOS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_TERMS_ACCEPT_TOS SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}

	/// <summary>
	/// Carries an optional LANGUAGE attribute like the other language-taking classes here.
	/// </summary>
	public class LogEventRequest_TERMS_GET_AGB : GSTypedRequest<LogEventRequest_TERMS_GET_AGB, LogEventResponse>
	{
		public LogEventRequest_TERMS_GET_AGB() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "TERMS_GET_AGB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Sends the language value as a string under LANGUAGE; it may be skipped, leaving only
		/// eventKey.
		/// </summary>
		public LogEventRequest_TERMS_GET_AGB Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form with LANGUAGE and challengeInstanceId, both optional.
	/// </summary>
	public class LogChallengeEventRequest_TERMS_GET_AGB : GSTypedRequest<LogChallengeEventRequest_TERMS_GET_AGB, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TERMS_GET_AGB() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "TERMS_GET_AGB");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_TERMS_GET_AGB SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_TERMS_GET_AGB Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Same shape as TERMS_GET_AGB, with its own eventKey literal.
	/// </summary>
	public class LogEventRequest_TERMS_GET_TOS : GSTypedRequest<LogEventRequest_TERMS_GET_TOS, LogEventResponse>
	{
		public LogEventRequest_TERMS_GET_TOS() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "TERMS_GET_TOS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_TERMS_GET_TOS Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// Challenge form, matching TERMS_GET_AGB's challenge class except for the key.
	/// </summary>
	public class LogChallengeEventRequest_TERMS_GET_TOS : GSTypedRequest<LogChallengeEventRequest_TERMS_GET_TOS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_TERMS_GET_TOS() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "TERMS_GET_TOS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_TERMS_GET_TOS SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_TERMS_GET_TOS Set_LANGUAGE(string value)
		{
			request.AddString("LANGUAGE", value);
			return this;
		}
	}

	/// <summary>
	/// The only class here whose setters take GSData instead of strings; both attributes are nested
	/// objects.
	/// </summary>
	public class LogEventRequest_TEST_EXECUTE : GSTypedRequest<LogEventRequest_TEST_EXECUTE, LogEventResponse>
	{
		public LogEventRequest_TEST_EXECUTE() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "TEST_EXECUTE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// AddObject stores the GSData under TESTS, so the attribute is a structured object rather
		/// than text.
		/// </summary>
		public LogEventRequest_TEST_EXECUTE Set_TESTS(GSData value)
		{
			request.AddObject("TESTS", value);
			return this;
		}

		/// <summary>
		/// CONTEXT is also added with AddObject, so it can hold nested fields like TESTS; the two
		/// setters are independent and chain in any order.
		/// </summary>
		public LogEventRequest_TEST_EXECUTE Set_CONTEXT(GSData value)
		{
			request.AddObject("CONTEXT", value);
			return this;
		}
	}

}
