using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
    public class LogEventRequest_GUILD_REMOVE_ADMIN_PLAYER : GSTypedRequest<LogEventRequest_GUILD_REMOVE_ADMIN_PLAYER, LogEventResponse>
    {
        public LogEventRequest_GUILD_REMOVE_ADMIN_PLAYER() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_REMOVE_ADMIN_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_REMOVE_ADMIN_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_REMOVE_ADMIN_PLAYER : GSTypedRequest<LogChallengeEventRequest_GUILD_REMOVE_ADMIN_PLAYER, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_REMOVE_ADMIN_PLAYER() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_REMOVE_ADMIN_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_REMOVE_ADMIN_PLAYER SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_REMOVE_ADMIN_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_KICK_PLAYER : GSTypedRequest<LogEventRequest_GUILD_KICK_PLAYER, LogEventResponse>
    {
        public LogEventRequest_GUILD_KICK_PLAYER() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_KICK_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_KICK_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_KICK_PLAYER : GSTypedRequest<LogChallengeEventRequest_GUILD_KICK_PLAYER, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_KICK_PLAYER() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_KICK_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_KICK_PLAYER SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_KICK_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_GET_DETAILS_BY_ID : GSTypedRequest<LogEventRequest_GUILD_GET_DETAILS_BY_ID, LogEventResponse>
    {
        public LogEventRequest_GUILD_GET_DETAILS_BY_ID() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_DETAILS_BY_ID");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_GET_DETAILS_BY_ID Set_GUILD_ID( string value )
        {
            request.AddString("GUILD_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_GET_DETAILS_BY_ID : GSTypedRequest<LogChallengeEventRequest_GUILD_GET_DETAILS_BY_ID, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_GET_DETAILS_BY_ID() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_DETAILS_BY_ID");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_GET_DETAILS_BY_ID SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_GET_DETAILS_BY_ID Set_GUILD_ID( string value )
        {
            request.AddString("GUILD_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_FIND_BY_NAME : GSTypedRequest<LogEventRequest_GUILD_FIND_BY_NAME, LogEventResponse>
    {
        public LogEventRequest_GUILD_FIND_BY_NAME() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_FIND_BY_NAME");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_FIND_BY_NAME Set_GUILDNAME( string value )
        {
            request.AddString("GUILDNAME", value);
            return this;
        }
        public LogEventRequest_GUILD_FIND_BY_NAME Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_FIND_BY_NAME : GSTypedRequest<LogChallengeEventRequest_GUILD_FIND_BY_NAME, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_FIND_BY_NAME() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_FIND_BY_NAME");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_FIND_BY_NAME SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_FIND_BY_NAME Set_GUILDNAME( string value )
        {
            request.AddString("GUILDNAME", value);
            return this;
        }
        public LogChallengeEventRequest_GUILD_FIND_BY_NAME Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }

    public class LogEventRequest_GUILD_GET_ELO_SORTED_LIST : GSTypedRequest<LogEventRequest_GUILD_GET_ELO_SORTED_LIST, LogEventResponse>
    {
        public LogEventRequest_GUILD_GET_ELO_SORTED_LIST() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_ELO_SORTED_LIST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_GET_ELO_SORTED_LIST Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_GET_ELO_SORTED_LIST : GSTypedRequest<LogChallengeEventRequest_GUILD_GET_ELO_SORTED_LIST, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_GET_ELO_SORTED_LIST() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_ELO_SORTED_LIST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_GET_ELO_SORTED_LIST SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_GET_ELO_SORTED_LIST Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST : GSTypedRequest<LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST, LogEventResponse>
    {
        public LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_MEMBER_SORTED_LIST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_GET_MEMBER_SORTED_LIST Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_GET_MEMBER_SORTED_LIST : GSTypedRequest<LogChallengeEventRequest_GUILD_GET_MEMBER_SORTED_LIST, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_GET_MEMBER_SORTED_LIST() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_MEMBER_SORTED_LIST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_GET_MEMBER_SORTED_LIST SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_GET_MEMBER_SORTED_LIST Set_SKIP( long value )
        {
            request.AddNumber("SKIP", value);
            return this;
        }
    }

    public class LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER : GSTypedRequest<LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER, LogEventResponse>
    {
        public LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_GUILD_DETAILS_FOR_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER : GSTypedRequest<LogChallengeEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_GUILD_DETAILS_FOR_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_GET_GUILD_DETAILS_FOR_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_JOIN_REQUEST : GSTypedRequest<LogEventRequest_GUILD_JOIN_REQUEST, LogEventResponse>
    {
        public LogEventRequest_GUILD_JOIN_REQUEST() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_JOIN_REQUEST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_JOIN_REQUEST Set_GUILD_ID( string value )
        {
            request.AddString("GUILD_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_JOIN_REQUEST : GSTypedRequest<LogChallengeEventRequest_GUILD_JOIN_REQUEST, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_JOIN_REQUEST() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_JOIN_REQUEST");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_JOIN_REQUEST SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_JOIN_REQUEST Set_GUILD_ID( string value )
        {
            request.AddString("GUILD_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_GET_DETAILS : GSTypedRequest<LogEventRequest_GUILD_GET_DETAILS, LogEventResponse>
    {
        public LogEventRequest_GUILD_GET_DETAILS() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_DETAILS");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }
    }

    public class LogChallengeEventRequest_GUILD_GET_DETAILS : GSTypedRequest<LogChallengeEventRequest_GUILD_GET_DETAILS, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_GET_DETAILS() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_GET_DETAILS");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_GET_DETAILS SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_SET_DESCRIPTION : GSTypedRequest<LogEventRequest_GUILD_SET_DESCRIPTION, LogEventResponse>
    {
        public LogEventRequest_GUILD_SET_DESCRIPTION() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_SET_DESCRIPTION");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_SET_DESCRIPTION Set_DESCRIPTION( string value )
        {
            request.AddString("DESCRIPTION", value);
            return this;
        }
        public LogEventRequest_GUILD_SET_DESCRIPTION Set_MESSAGE_OF_THE_DAY( string value )
        {
            request.AddString("MESSAGE_OF_THE_DAY", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_SET_DESCRIPTION : GSTypedRequest<LogChallengeEventRequest_GUILD_SET_DESCRIPTION, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_SET_DESCRIPTION() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_SET_DESCRIPTION");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_SET_DESCRIPTION SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_SET_DESCRIPTION Set_DESCRIPTION( string value )
        {
            request.AddString("DESCRIPTION", value);
            return this;
        }
        public LogChallengeEventRequest_GUILD_SET_DESCRIPTION Set_MESSAGE_OF_THE_DAY( string value )
        {
            request.AddString("MESSAGE_OF_THE_DAY", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_SET_ADMIN_PLAYER : GSTypedRequest<LogEventRequest_GUILD_SET_ADMIN_PLAYER, LogEventResponse>
    {
        public LogEventRequest_GUILD_SET_ADMIN_PLAYER() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_SET_ADMIN_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_SET_ADMIN_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }

    public class LogChallengeEventRequest_GUILD_SET_ADMIN_PLAYER : GSTypedRequest<LogChallengeEventRequest_GUILD_SET_ADMIN_PLAYER, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_SET_ADMIN_PLAYER() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_SET_ADMIN_PLAYER");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_SET_ADMIN_PLAYER SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_SET_ADMIN_PLAYER Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
    
    public class LogEventRequest_GUILD_LEAVE : GSTypedRequest<LogEventRequest_GUILD_LEAVE, LogEventResponse>
    {
        public LogEventRequest_GUILD_LEAVE() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_LEAVE");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }
    }

    public class LogChallengeEventRequest_GUILD_LEAVE : GSTypedRequest<LogChallengeEventRequest_GUILD_LEAVE, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_LEAVE() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_LEAVE");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_LEAVE SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }
    }
    
#if DUPLICATE_KEPT_IN_GAMESPARKSRT_LOGEVENTREQUEST // the same class stands in GameSparksRT/Requests/LogEventRequest.cs
    public class LogEventRequest_GUILD_DECLINE_ASPIRANT : GSTypedRequest<LogEventRequest_GUILD_DECLINE_ASPIRANT, LogEventResponse>
    {
        public LogEventRequest_GUILD_DECLINE_ASPIRANT() : base("LogEventRequest")
        {
            request.AddString("eventKey", "GUILD_DECLINE_ASPIRANT");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogEventResponse((GSData)_response);
        }

        public LogEventRequest_GUILD_DECLINE_ASPIRANT Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
#endif
    
    public class LogChallengeEventRequest_GUILD_DECLINE_ASPIRANT : GSTypedRequest<LogChallengeEventRequest_GUILD_DECLINE_ASPIRANT, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest_GUILD_DECLINE_ASPIRANT() : base("LogChallengeEventRequest")
        {
            request.AddString("eventKey", "GUILD_DECLINE_ASPIRANT");
        }

        protected override GSTypedResponse BuildResponse(GSObject _response)
        {
            return new LogChallengeEventResponse((GSData)_response);
        }

        public LogChallengeEventRequest_GUILD_DECLINE_ASPIRANT SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest_GUILD_DECLINE_ASPIRANT Set_PLAYER_ID( string value )
        {
            request.AddString("PLAYER_ID", value);
            return this;
        }
    }
}
