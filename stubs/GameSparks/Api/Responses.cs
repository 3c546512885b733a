// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard responses that src/ uses, reading
// the answer's GSData.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data) { }
    }

    /// <summary>
    /// The SDK's class exposes the user id, display name, auth token and new-player flag as
    /// properties; this stub has none of them, so callers must read those values from BaseData.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        internal AuthenticationResponse(GSData data) : base(data) { }
    }

    /// <summary>
    /// Like authentication, the SDK's class has those four properties, which this stub leaves to
    /// BaseData.
    /// </summary>
    public class RegistrationResponse : GSTypedResponse
    {
        internal RegistrationResponse(GSData data) : base(data) { }
    }

    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        internal ChangeUserDetailsResponse(GSData data) : base(data) { }
    }

    /// <summary>
    /// The SDK's class also reads currencies three to six and more of the account, while this stub
    /// reads only these four keys.
    /// </summary>
    public class AccountDetailsResponse : GSTypedResponse
    {
        internal AccountDetailsResponse(GSData data) : base(data) { }

        public string UserId { get { return response.GetString("userId"); } }

        public string DisplayName { get { return response.GetString("displayName"); } }

        public long? Currency1 { get { return response.GetNumber("currency1"); } }

        public long? Currency2 { get { return response.GetNumber("currency2"); } }
    }

    public class ListGameFriendsResponse : GSTypedResponse
    {
        internal ListGameFriendsResponse(GSData data) : base(data) { }
    }

    public class SendFriendMessageResponse : GSTypedResponse
    {
        internal SendFriendMessageResponse(GSData data) : base(data) { }
    }

    public class AcceptChallengeResponse : GSTypedResponse
    {
        internal AcceptChallengeResponse(GSData data) : base(data) { }
    }

    public class ChatOnChallengeResponse : GSTypedResponse
    {
        internal ChatOnChallengeResponse(GSData data) : base(data) { }
    }

    public class SendTeamChatMessageResponse : GSTypedResponse
    {
        internal SendTeamChatMessageResponse(GSData data) : base(data) { }
    }

    public class ListChallengeResponse : GSTypedResponse
    {
        internal ListChallengeResponse(GSData data) : base(data) { }

        public GSEnumerable<_Challenge> ChallengeInstances
        {
            get { return new GSEnumerable<_Challenge>(response.GetObjectList("challengeInstances"), data => new _Challenge(data)); }
        }

        // a challenge as the service describes it (also carried by the challenge messages)
        public class _Challenge : GSTypedResponse
        {
            internal _Challenge(GSData data) : base(data) { }

            public string ChallengeId { get { return response.GetString("challengeId"); } }
        }
    }

    public class MatchDetailsResponse : GSTypedResponse
    {
        internal MatchDetailsResponse(GSData data) : base(data) { }

        public string AccessToken { get { return response.GetString("accessToken"); } }

        public string Host { get { return response.GetString("host"); } }

        public int? Port { get { return response.GetInt("port"); } }

        public string MatchId { get { return response.GetString("matchId"); } }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }

        public GSEnumerable<_LeaderboardData> Data
        {
            get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), data => new _LeaderboardData(data)); }
        }

        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }

            public string UserId { get { return response.GetString("userId"); } }

            public string UserName { get { return response.GetString("userName"); } }

            public long? Rank { get { return response.GetNumber("rank"); } }

            public long? GetNumberValue(string name) { return response.GetNumber(name); }
        }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }

        // the game reads a list of them, which nothing here makes
        public class _LeaderboardData : GSTypedResponse
        {
            _LeaderboardData(GSData data) : base(data) { }

            public string UserId { get { return response.GetString("userId"); } }

            public string UserName { get { return response.GetString("userName"); } }

            public long? Rank { get { return response.GetNumber("rank"); } }

            public long? GetNumberValue(string name) { return response.GetNumber(name); }
        }
    }
}
