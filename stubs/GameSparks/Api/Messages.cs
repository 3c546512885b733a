// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard messages that src/ uses, each with its
// static Listener and registered in GSMessage.handlers under its "@class".
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ScriptMessage : GSMessage
    {
        internal static Action<ScriptMessage> Listener;

        static ScriptMessage()
        {
            handlers.Add(".ScriptMessage", data => new ScriptMessage(data));
        }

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

        static MatchFoundMessage()
        {
            handlers.Add(".MatchFoundMessage", data => new MatchFoundMessage(data));
        }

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

        static MatchUpdatedMessage()
        {
            handlers.Add(".MatchUpdatedMessage", data => new MatchUpdatedMessage(data));
        }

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

        static MatchNotFoundMessage()
        {
            handlers.Add(".MatchNotFoundMessage", data => new MatchNotFoundMessage(data));
        }

        internal MatchNotFoundMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeIssuedMessage : GSMessage
    {
        public static Action<ChallengeIssuedMessage> Listener;

        static ChallengeIssuedMessage()
        {
            handlers.Add(".ChallengeIssuedMessage", data => new ChallengeIssuedMessage(data));
        }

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

        static ChallengeStartedMessage()
        {
            handlers.Add(".ChallengeStartedMessage", data => new ChallengeStartedMessage(data));
        }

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

        static ChallengeJoinedMessage()
        {
            handlers.Add(".ChallengeJoinedMessage", data => new ChallengeJoinedMessage(data));
        }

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

        static ChallengeDeclinedMessage()
        {
            handlers.Add(".ChallengeDeclinedMessage", data => new ChallengeDeclinedMessage(data));
        }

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

        static ChallengeLostMessage()
        {
            handlers.Add(".ChallengeLostMessage", data => new ChallengeLostMessage(data));
        }

        internal ChallengeLostMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeDrawnMessage : GSMessage
    {
        public static Action<ChallengeDrawnMessage> Listener;

        static ChallengeDrawnMessage()
        {
            handlers.Add(".ChallengeDrawnMessage", data => new ChallengeDrawnMessage(data));
        }

        internal ChallengeDrawnMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class ChallengeChatMessage : GSMessage
    {
        public static Action<ChallengeChatMessage> Listener;

        static ChallengeChatMessage()
        {
            handlers.Add(".ChallengeChatMessage", data => new ChallengeChatMessage(data));
        }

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

        static TeamChatMessage()
        {
            handlers.Add(".TeamChatMessage", data => new TeamChatMessage(data));
        }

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

    public class FriendMessage : GSMessage
    {
        public static Action<FriendMessage> Listener;

        static FriendMessage()
        {
            handlers.Add(".FriendMessage", data => new FriendMessage(data));
        }

        internal FriendMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class AchievementEarnedMessage : GSMessage
    {
        public static Action<AchievementEarnedMessage> Listener;

        static AchievementEarnedMessage()
        {
            handlers.Add(".AchievementEarnedMessage", data => new AchievementEarnedMessage(data));
        }

        internal AchievementEarnedMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }

    public class SessionTerminatedMessage : GSMessage
    {
        public static Action<SessionTerminatedMessage> Listener;

        static SessionTerminatedMessage()
        {
            handlers.Add(".SessionTerminatedMessage", data => new SessionTerminatedMessage(data));
        }

        internal SessionTerminatedMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }
}
