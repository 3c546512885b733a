/*
 * Builds item event requests. Each class fixes an event key in its constructor, and its chained
 * setters add named string or number attributes to the inherited request object. The classes come
 * in pairs with the same attributes: one goes out as a LogEventRequest, and the other as a
 * LogChallengeEventRequest, which also accepts a challenge instance id. When a reply comes back,
 * BuildResponse wraps the raw object as the matching typed response.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
    /// <summary>
    /// Equip event with category, item, colour and timestamp attributes. Nothing here checks that
    /// any setter was called, so a request built without them carries only the event key.
    /// </summary>
    public class LogEventRequest_ITEM_EQUIP_ITEM : GSTypedRequest<LogEventRequest_ITEM_EQUIP_ITEM, LogEventResponse>
    {
        public LogEventRequest_ITEM_EQUIP_ITEM() : base("LogEventRequest")
        {
            // The key is added in the constructor, so it is present before any setter runs, even
            // if no setter is ever called.
            request.AddString("eventKey", "ITEM_EQUIP_ITEM");
        }

        /// <summary>
        /// The base class calls this to turn the raw reply into a typed response. The reply is cast
        /// to GSData and passed to LogEventResponse, which reads its fields from it.
        /// </summary>
        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_ITEM_EQUIP_ITEM Set_CATEGORY( string value )
        {
            request.AddString("CATEGORY", value);
            // Returning this lets the calls chain, as in new
            // LogEventRequest_ITEM_EQUIP_ITEM().Set_CATEGORY(c).Set_ITEM_ID(i).
            return this;
        }
        public LogEventRequest_ITEM_EQUIP_ITEM Set_ITEM_ID( string value )
        {
            request.AddString("ITEM_ID", value);
            return this;
        }
        public LogEventRequest_ITEM_EQUIP_ITEM Set_COLOR_ID( string value )
        {
            request.AddString("COLOR_ID", value);
            return this;
        }
        public LogEventRequest_ITEM_EQUIP_ITEM Set_TIMESTAMP( long value )
        {
            // AddNumber rather than AddString, so TIMESTAMP is sent as a number taken from a long,
            // not as text.
            request.AddNumber("TIMESTAMP", value);
            return this;
        }
    }

    /// <summary>
    /// The challenge form of the equip event has the same four attributes. It is sent under
    /// LogChallengeEventRequest, and its reply is built as LogChallengeEventResponse.
    /// </summary>
    public class LogChallengeEventRequest_ITEM_EQUIP_ITEM : GSTypedRequest<LogChallengeEventRequest_ITEM_EQUIP_ITEM, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_ITEM_EQUIP_ITEM() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "ITEM_EQUIP_ITEM");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        /// <summary>
        /// The challenge instance id goes into the same request object as the event attributes.
        /// Only the challenge classes have this setter.
        /// </summary>
        public LogChallengeEventRequest_ITEM_EQUIP_ITEM SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_ITEM_EQUIP_ITEM Set_CATEGORY( string value )
        {
            request.AddString("CATEGORY", value);
            return this;
        }
        public LogChallengeEventRequest_ITEM_EQUIP_ITEM Set_ITEM_ID( string value )
        {
            request.AddString("ITEM_ID", value);
            return this;
        }
        public LogChallengeEventRequest_ITEM_EQUIP_ITEM Set_COLOR_ID( string value )
        {
            request.AddString("COLOR_ID", value);
            return this;
        }
        public LogChallengeEventRequest_ITEM_EQUIP_ITEM Set_TIMESTAMP( long value )
        {
            request.AddNumber("TIMESTAMP", value);
            return this;
        }
    }
    
    /// <summary>
    /// This request has no setters, so it carries only its event key.
    /// </summary>
    public class LogEventRequest_ITEM_GET_PRODUCT_ITEMS : GSTypedRequest<LogEventRequest_ITEM_GET_PRODUCT_ITEMS, LogEventResponse>
    {
        public LogEventRequest_ITEM_GET_PRODUCT_ITEMS() : base("LogEventRequest")
        {
            request.AddString("eventKey", "ITEM_GET_PRODUCT_ITEMS");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }
    }

    /// <summary>
    /// The challenge form of the product-items event adds nothing beyond the challenge instance id.
    /// </summary>
    public class LogChallengeEventRequest_ITEM_GET_PRODUCT_ITEMS : GSTypedRequest<LogChallengeEventRequest_ITEM_GET_PRODUCT_ITEMS, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_ITEM_GET_PRODUCT_ITEMS() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "ITEM_GET_PRODUCT_ITEMS");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_ITEM_GET_PRODUCT_ITEMS SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }
    }

    /// <summary>
    /// The unequip event takes the same attributes as equip, except that it has no COLOR_ID.
    /// </summary>
    public class LogEventRequest_ITEM_UNEQUIP_ITEM : GSTypedRequest<LogEventRequest_ITEM_UNEQUIP_ITEM, LogEventResponse>
    {
        public LogEventRequest_ITEM_UNEQUIP_ITEM() : base("LogEventRequest")
        {
            request.AddString("eventKey", "ITEM_UNEQUIP_ITEM");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_ITEM_UNEQUIP_ITEM Set_CATEGORY( string value )
        {
            request.AddString("CATEGORY", value);
            return this;
        }
        public LogEventRequest_ITEM_UNEQUIP_ITEM Set_ITEM_ID( string value )
        {
            request.AddString("ITEM_ID", value);
            return this;
        }
        public LogEventRequest_ITEM_UNEQUIP_ITEM Set_TIMESTAMP( long value )
        {
            request.AddNumber("TIMESTAMP", value);
            return this;
        }
    }

    /// <summary>
    /// The challenge form of unequip has the same three attributes plus the challenge instance id.
    /// </summary>
    public class LogChallengeEventRequest_ITEM_UNEQUIP_ITEM : GSTypedRequest<LogChallengeEventRequest_ITEM_UNEQUIP_ITEM, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_ITEM_UNEQUIP_ITEM() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "ITEM_UNEQUIP_ITEM");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_ITEM_UNEQUIP_ITEM SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_ITEM_UNEQUIP_ITEM Set_CATEGORY( string value )
        {
            request.AddString("CATEGORY", value);
            return this;
        }
        public LogChallengeEventRequest_ITEM_UNEQUIP_ITEM Set_ITEM_ID( string value )
        {
            request.AddString("ITEM_ID", value);
            return this;
        }
        public LogChallengeEventRequest_ITEM_UNEQUIP_ITEM Set_TIMESTAMP( long value )
        {
            // As in the other timestamp setters, this value is added as a number, not as a string.
            request.AddNumber("TIMESTAMP", value);
            return this;
        }
    }
    
}
