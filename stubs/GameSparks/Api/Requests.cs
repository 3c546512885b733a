// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard requests that src/ uses; each sets its
// fields in its GSRequestData and builds its typed response from the answer.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }

        public AuthenticationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }

        public AuthenticationRequest SetPassword(string password) { request.AddString("password", password); return this; }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new RegistrationResponse(response); }

        public RegistrationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }

        public RegistrationRequest SetPassword(string password) { request.AddString("password", password); return this; }

        public RegistrationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
    }

    // the SDK identifies the device itself: here by this machine and its user
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
        {
            // Both values are fixed here with no setter to change them, unlike the SDK's request,
            // which has setters such as SetDeviceId and SetDeviceOS. Here deviceOS is the .NET
            // PlatformID name, such as Win32NT or Unix.
            request.AddString("deviceId", Environment.MachineName + "-" + Environment.UserName);
            request.AddString("deviceOS", Environment.OSVersion.Platform.ToString());
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new ChangeUserDetailsResponse(response); }

        public ChangeUserDetailsRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base("AccountDetailsRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AccountDetailsResponse(response); }
    }

    public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsRequest, ListGameFriendsResponse>
    {
        public ListGameFriendsRequest() : base("ListGameFriendsRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new ListGameFriendsResponse(response); }
    }

    public class SendFriendMessageRequest : GSTypedRequest<SendFriendMessageRequest, SendFriendMessageResponse>
    {
        public SendFriendMessageRequest() : base("SendFriendMessageRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new SendFriendMessageResponse(response); }

        public SendFriendMessageRequest SetFriendIds(List<string> friendIds) { request.AddStringList("friendIds", friendIds); return this; }

        public SendFriendMessageRequest SetMessage(string message) { request.AddString("message", message); return this; }
    }

    public class AcceptChallengeRequest : GSTypedRequest<AcceptChallengeRequest, AcceptChallengeResponse>
    {
        public AcceptChallengeRequest() : base("AcceptChallengeRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AcceptChallengeResponse(response); }

        public AcceptChallengeRequest SetChallengeInstanceId(string challengeInstanceId) { request.AddString("challengeInstanceId", challengeInstanceId); return this; }
    }

    public class ChatOnChallengeRequest : GSTypedRequest<ChatOnChallengeRequest, ChatOnChallengeResponse>
    {
        public ChatOnChallengeRequest() : base("ChatOnChallengeRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new ChatOnChallengeResponse(response); }

        public ChatOnChallengeRequest SetChallengeInstanceId(string challengeInstanceId) { request.AddString("challengeInstanceId", challengeInstanceId); return this; }

        public ChatOnChallengeRequest SetMessage(string message) { request.AddString("message", message); return this; }
    }

    public class ListChallengeRequest : GSTypedRequest<ListChallengeRequest, ListChallengeResponse>
    {
        public ListChallengeRequest() : base("ListChallengeRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new ListChallengeResponse(response); }

        public ListChallengeRequest SetState(string state) { request.AddString("state", state); return this; }
    }

    public class MatchDetailsRequest : GSTypedRequest<MatchDetailsRequest, MatchDetailsResponse>
    {
        public MatchDetailsRequest() : base("MatchDetailsRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new MatchDetailsResponse(response); }

        public MatchDetailsRequest SetMatchId(string matchId) { request.AddString("matchId", matchId); return this; }
    }

    public class SendTeamChatMessageRequest : GSTypedRequest<SendTeamChatMessageRequest, SendTeamChatMessageResponse>
    {
        public SendTeamChatMessageRequest() : base("SendTeamChatMessageRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new SendTeamChatMessageResponse(response); }

        public SendTeamChatMessageRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }

        public SendTeamChatMessageRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }

        public SendTeamChatMessageRequest SetMessage(string message) { request.AddString("message", message); return this; }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new LeaderboardDataResponse(response); }

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode) { request.AddString("leaderboardShortCode", shortCode); return this; }

        public LeaderboardDataRequest SetOffset(long offset) { request.AddNumber("offset", offset); return this; }

        public LeaderboardDataRequest SetEntryCount(long entryCount) { request.AddNumber("entryCount", entryCount); return this; }

        public LeaderboardDataRequest SetSocial(bool social) { request.AddBoolean("social", social); return this; }

        public LeaderboardDataRequest SetDontErrorOnNotSocial(bool dontErrorOnNotSocial) { request.AddBoolean("dontErrorOnNotSocial", dontErrorOnNotSocial); return this; }
    }
}
