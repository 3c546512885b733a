// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard messages that src/ uses, each with its
// static Listener.
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ScriptMessage : GSMessage
    {
        /// <summary>
        /// Internal here, so only this assembly can set it, while the SDK's message classes expose
        /// Listener as public static.
        /// </summary>
        internal static Action<ScriptMessage> Listener;

        public ScriptMessage(GSData data) : base(data) { }

        public GSData Data { get { return response.GetGSData("data"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class MatchFoundMessage : GSMessage
    {
        public static Action<MatchFoundMessage> Listener;

        internal MatchFoundMessage(GSData data) : base(data) { }

        public string AccessToken { get { return response.GetString("accessToken"); } }

        public string Host { get { return response.GetString("host"); } }

        public int? Port { get { return response.GetInt("port"); } }

        public string MatchId { get { return response.GetString("matchId"); } }

        public GSEnumerable<_Participant> Participants
        {
            get { return new GSEnumerable<_Participant>(response.GetObjectList("participants"), data => new _Participant(data)); }
        }

        public class _Participant : GSTypedResponse
        {
            internal _Participant(GSData data) : base(data) { }

            public string Id { get { return response.GetString("id"); } }

            public string DisplayName { get { return response.GetString("displayName"); } }

            public int? PeerId { get { return response.GetInt("peerId"); } }
        }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class MatchUpdatedMessage : GSMessage
    {
        public static Action<MatchUpdatedMessage> Listener;

        internal MatchUpdatedMessage(GSData data) : base(data) { }

        public GSEnumerable<_Participant> Participants
        {
            get { return new GSEnumerable<_Participant>(response.GetObjectList("participants"), data => new _Participant(data)); }
        }

        public class _Participant : MatchFoundMessage._Participant
        {
            internal _Participant(GSData data) : base(data) { }
        }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class MatchNotFoundMessage : GSMessage
    {
        public static Action<MatchNotFoundMessage> Listener;

        internal MatchNotFoundMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeIssuedMessage : GSMessage
    {
        public static Action<ChallengeIssuedMessage> Listener;

        internal ChallengeIssuedMessage(GSData data) : base(data) { }

        public ListChallengeResponse._Challenge Challenge { get { return new ListChallengeResponse._Challenge(response.GetGSData("challenge")); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeStartedMessage : GSMessage
    {
        public static Action<ChallengeStartedMessage> Listener;

        internal ChallengeStartedMessage(GSData data) : base(data) { }

        public ListChallengeResponse._Challenge Challenge { get { return new ListChallengeResponse._Challenge(response.GetGSData("challenge")); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeJoinedMessage : GSMessage
    {
        public static Action<ChallengeJoinedMessage> Listener;

        internal ChallengeJoinedMessage(GSData data) : base(data) { }

        public string Who { get { return response.GetString("who"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeDeclinedMessage : GSMessage
    {
        public static Action<ChallengeDeclinedMessage> Listener;

        internal ChallengeDeclinedMessage(GSData data) : base(data) { }

        public string Who { get { return response.GetString("who"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeLostMessage : GSMessage
    {
        public static Action<ChallengeLostMessage> Listener;

        internal ChallengeLostMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeDrawnMessage : GSMessage
    {
        public static Action<ChallengeDrawnMessage> Listener;

        internal ChallengeDrawnMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeChatMessage : GSMessage
    {
        public static Action<ChallengeChatMessage> Listener;

        internal ChallengeChatMessage(GSData data) : base(data) { }

        public string Who { get { return response.GetString("who"); } }

        public string Message { get { return response.GetString("message"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class TeamChatMessage : GSMessage
    {
        public static Action<TeamChatMessage> Listener;

        internal TeamChatMessage(GSData data) : base(data) { }

        public string TeamType { get { return response.GetString("teamType"); } }

        public string FromId { get { return response.GetString("fromId"); } }

        public string Who { get { return response.GetString("who"); } }

        public string Message { get { return response.GetString("message"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    /// <summary>
    /// The SDK's FriendMessage exposes the sender and the text, such as Who and Message; this stub
    /// offers no property beyond its base.
    /// </summary>
    public class FriendMessage : GSMessage
    {
        public static Action<FriendMessage> Listener;

        internal FriendMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class AchievementEarnedMessage : GSMessage
    {
        public static Action<AchievementEarnedMessage> Listener;

        internal AchievementEarnedMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class SessionTerminatedMessage : GSMessage
    {
        public static Action<SessionTerminatedMessage> Listener;

        internal SessionTerminatedMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }
}
