/*
 * Turns GameSparks push messages into typed C# events for the rest of the client. Start subscribes
 * one handler to each static GameSparks Listener, plus the sender's guild-aspirantship event. Each
 * handler reads the message data, builds model objects such as Guild, PlayerDetails, LobbyUpdate
 * or RTMatchData, and raises the matching public event. Most handlers check for subscribers first,
 * so they do no parsing when nobody listens. Two callbacks, for game-state requests and game-logic
 * start, are private and are set through methods that replace rather than add handlers; the
 * game-logic one fires only once per setting.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Common.Net.Friends;
using Common.Net.PlayerStatistics;
using Common.Screens.Chat;
using System;
using Common.Net.MailSystem;
using Cyrevio.GameLogic.Model;
using Thrift.Utilities;
using Common.Shop;
using UnityEngine;
using UnityGameBase;

namespace Common.Net
{
    /// <summary>
    /// Component typed on GameRoot that keeps no state besides its event delegates. Each handler
    /// reads only the incoming message and singletons such as CommonNetworking.Instance and
    /// PlayerCollection.Instance.
    /// </summary>
    public class GameSparksListener : GameComponent<GameRoot>
    {
        public GameSparksListener() { }
        /// <summary>
        /// Private, so only SetGameStateRequestListener and RemoveGameStateRequestedListener change
        /// it, and it holds one current handler rather than a growing list of subscribers.
        /// </summary>
        private event Action<GSData> GameStateRequested;
        public event Action<string> GameSceneLoaded;
        public event Action GameKickedBecauseAfk;
        public event Action<GSData> MultiplayerResult;
        public event Action<ServerStatistics.StatsForPlayer> GameWonByServer;
        public event Action<string, List<PlayerKickTimerData>> PlayerLeaveGameEvent;
        public event Action<string, List<PlayerKickTimerData>> PlayerReturnGameEvent;
        public event Action<string> PlayerDisconnectedEvent;
        public event Action<string> PlayerConnectedEvent;
        public event Action<List<string>, List<string>> PlayerVotedEvent;
        public event Action<string> PlayerWasKickedFromSessionEvent;
        public event Action<CommonGameActionState> ActionPlayedEvent;
        public event Action<string> ActionPlayedWhileReconnectEvent;
        public event Action SessionTerminatedEvent;
        public event Action<string, float> ChallengeStartedEvent;
        public event Action<string> ChallengeIssuedEvent;
        public event Action<MultiplayerGameInformation, PlayerDetails, string> LobbyInvite;
        public event Action<LobbyUpdate> LobbyGameInfoUpdate;
        public event Action<LobbyUpdate> LobbyPlayersUpdate;
        public event Action LobbyStartGame;
        public event Action LobbyGotKicked;
        public event Action ChallengeClosedEvent;
        public event Action<string> PlayerJoinedEvent;
        public event Action<string> PlayerDeclinedEvent;
        public event Action<ChatMessage> ChallengeChatMessageEvent;
        public event Action<Mail> FriendMessageReceivedEvent;
        public event Action MaintenanceModeActivated;
        /// <summary>
        /// One-shot callback: OnGameLogicStarted invokes it and then clears it, so it must be set
        /// again through SetGameLogicStartEvent before each start message that should be handled.
        /// </summary>
        private event Action GameLogicStartedEvent;

        public event Action<PlayerDetails> FriendshipRequestEvent;
        public event Action<PlayerDetails> FriendshipRequestDeclinedEvent;
        public event Action<PlayerDetails> FriendshipRequestAcceptedEvent;

        public event Action<Guild> IncomingGuildRequestEvent;
        public event Action<Guild> GuildRequestAccepted;
        public event Action<Guild> GuildRequestNotAccepted;
        public event Action<Guild> GuildMemberKicked;
        public event Action<Guild> GuildMemberRemoved;
        public event Action GuildClosedEvent;
        public event Action<ChatMessage> TeamMessageReceived;
        public event Action<string> AspirantshipForGuildIdReceivedEvent;
        public event Action<EarnedAchievement, List<Achievement>, bool> AchievementEarnedEvent;

        public event Action<Dictionary<string, TradePreferences>> TradePreferencesChanged;

        public event Action<MatchUpdatedMessage> MatchUpdate;
        public event Action<MatchNotFoundMessage> MatchNotFound;
        public event Action<List<PlayerDetails>> MatchFound;

        public event Action<RTMatchData> RealTimeMatchFound;
        /// <summary>
        /// Carries coins then tickets, each 0 when the message omits it.
        /// </summary>
        public event Action<int, int> PlayCyrevioPlayerRewardedEvent;

        public event Action<string> GuildMessageOfTheDayEvent;

        /// <summary>
        /// Raised with level, a Product and tickets; OnLevelProgress is the only raiser and passes
        /// null for the Product.
        /// </summary>
        public event Action<int, Product, int> LevelProgressEvent;
         
        /// <summary>
        /// Assignment replaces whatever handler was stored before, so only the latest caller is
        /// notified.
        /// </summary>
        public void SetGameLogicStartEvent(Action gameLogicStartedAction)
        {
            this.GameLogicStartedEvent = gameLogicStartedAction;
        }

        /// <summary>
        /// Registers every handler on the static GameSparks message listeners; a message arriving
        /// before this runs reaches none of them.
        /// </summary>
        private void Start()
        {
            ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED.Listener += OnPlayerDisconnection;
            ScriptMessage_ACCOUNT_PLAYER_CONNECTED.Listener += OnPlayerConnection;
            ScriptMessage_GAME_TRADE_PREFS_CHANGED.Listener += OnTradePrefsChanged;
            ScriptMessage_GAME_STATE_REQUESTED.Listener += OnGameStateRequested;
            ScriptMessage_GAME_ACTION_PLAYED.Listener += OnActionPlayed;
            ScriptMessage_GAME_START_GAMELOGIC.Listener += OnGameLogicStarted;
            ScriptMessage_GAME_PLAYER_WAS_KICKED.Listener += OnPlayerWasKicked;
            ScriptMessage_GAME_PLAYER_VOTED.Listener += OnPlayerVoted;
            ScriptMessage_GAME_PAUSED.Listener += OnMultiplayerPaused;
            ScriptMessage_GAME_MULTIPLAYER_RESULT.Listener += OnMultiplayerResult;
            ScriptMessage_GAME_WON_BY_SERVER.Listener += OnGameWonByServer;
            ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED.Listener += OnCustomMatchRealTimeCreated;
            ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED.Listener += OnFriendshipRequested;
            ScriptMessage_FRIEND_FRIENDSHIP_DECLINED.Listener += OnFriendshipDeclined;
            ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED.Listener += OnFriendshipAccepted;
            ScriptMessage_GUILD_NEW_REQUEST.Listener += OnIncomingGuildRequest;
            ScriptMessage_GUILD_REQUEST_ACCEPTED.Listener += OnGuildRequestAccepted;
            ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED.Listener += OnGuildRequestNotAccepted;
            ScriptMessage_GUILD_CLOSED.Listener += OnGuildClosed;
            ScriptMessage_GUILD_GOT_KICKED.Listener += OnGuildMemberKicked;
            ScriptMessage_GUILD_REMOVED_PLAYER.Listener += OnGuildMemberRemoved;
            ScriptMessage_GUILD_GMOTD_UPDATE.Listener += OnGMOTDUpdate;
            ScriptMessage_LOBBY_INVITE.Listener += OnLobbyInvite;
            ScriptMessage_LOBBY_UPDATE_GAMEINFO.Listener += OnLobbyGameInfoUpdate;
            ScriptMessage_LOBBY_UPDATE_PLAYERS.Listener += OnLobbyPlayersUpdate;
            ScriptMessage_LOBBY_START_GAME.Listener += OnLobbyStartGame;
            ScriptMessage_LOBBY_GOT_KICKED.Listener += OnLobbyGotKicked;
            ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED.Listener += OnPlayCyrevioPlayerRewarded;
            ScriptMessage_LEVEL_PROGRESS.Listener += OnLevelProgress;
            ScriptMessage_GAME_SCENE_LOADED.Listener += this.OnGameSceneLoaded;
            ScriptMessage_GAME_PLAYER_AFK_KICKED.Listener += OnPlayerKickedBecauseAfk;
            // These are standard GameSparks messages rather than script messages, so their
            // handlers read mostly typed properties instead of GSData keys.
            MatchUpdatedMessage.Listener += OnMatchUpdateMessage;
            MatchNotFoundMessage.Listener += OnMatchNotFoundMessage;
            MatchFoundMessage.Listener += OnMatchFoundMessage;
            ChallengeDrawnMessage.Listener += OnChallengeDrawn;
            ChallengeLostMessage.Listener += OnChallengeLost;
            ChallengeStartedMessage.Listener += OnChallengeStarted;
            ChallengeIssuedMessage.Listener += OnChallengeIssued;
            ChallengeJoinedMessage.Listener += OnChallengeJoined;
            ChallengeDeclinedMessage.Listener += OnChallengeDeclined;
            SessionTerminatedMessage.Listener += OnSessionTerminated;
            FriendMessage.Listener += OnFriendMessageReceived;
            ChallengeChatMessage.Listener += OnChallengeChatMessageReceived;
            AchievementEarnedMessage.Listener += OnAchievementEarned;
            TeamChatMessage.Listener += OnTeamMessageReceived;
            ScriptMessage_SYS_MAINTENANCE.Listener += OnMaintenanceModeActivated;

            // Not a GameSparks message: this event comes from the sender, so
            // CommonNetworking.Instance and its GameSparksSender must already exist when Start
            // runs.
            CommonNetworking.Instance.GameSparksSender.AspirantshipForGuildIdReceivedEvent += OnAspirantshipForGuildIdReceived;
        }

        /// <summary>
        /// Like SetGameLogicStartEvent, this replaces the previous handler; game-state requests
        /// arriving with no handler set are ignored by OnGameStateRequested.
        /// </summary>
        public void SetGameStateRequestListener(Action<GSData> onGameStateRequested)
        {
            this.GameStateRequested = onGameStateRequested;
        }

        /// <summary>
        /// After clearing, later game-state requests are dropped without notice.
        /// </summary>
        public void RemoveGameStateRequestedListener()
        {
            this.GameStateRequested = null;
        }

        /// <summary>
        /// One message can raise both MatchFound and RealTimeMatchFound, since each event is
        /// checked on its own.
        /// </summary>
        private void OnMatchFoundMessage(MatchFoundMessage obj)
        {
            if (MatchFound != null)
            {
                // The participant list is read from the raw data under "participants", not from
                // the typed Participants property used for the real-time data below.
                List<PlayerDetails> players = PlayerDetails.CreateListOfPlayerDetailsFromScriptData(obj.BaseData, "participants");
                MatchFound(players);
            }

            // Only a message with a non-empty access token counts as a real-time match; such a
            // message must carry a port, because Port.Value throws InvalidOperationException when
            // it is null.
            if (RealTimeMatchFound != null && !string.IsNullOrEmpty(obj.AccessToken))
            {
                RTMatchData data = new RTMatchData();
                data.host = obj.Host;
                data.port = obj.Port.Value;
                data.accessToken = obj.AccessToken;
                data.matchID = obj.MatchId;
                data.rtPlayers = RTPlayer.CreateListFromParticipants(obj.Participants);
                RealTimeMatchFound(data);
            }
        }

        /// <summary>
        /// Match-not-found and match-updated messages are passed through unchanged.
        /// </summary>
        private void OnMatchNotFoundMessage(MatchNotFoundMessage obj)
        {
            if (MatchNotFound != null)
            {
                MatchNotFound(obj);
            }
        }

        private void OnMatchUpdateMessage(MatchUpdatedMessage obj)
        {
            if (MatchUpdate != null)
            {
                MatchUpdate(obj);
            }
        }

        private void OnMaintenanceModeActivated(ScriptMessage message)
        {
            if (MaintenanceModeActivated != null)
            {
                MaintenanceModeActivated();
            }
        }

        private void OnLevelProgress(ScriptMessage_LEVEL_PROGRESS message)
        {
            if (LevelProgressEvent != null)
            {
                // Missing fields fall back to level 1 and 0 tickets; for example data holding only
                // level 5 raises (5, null, 0).
                int level = message.Data.GetInt("level") ?? 1;
                int tickets = message.Data.GetInt("tickets") ?? 0;
                LevelProgressEvent(level, null, tickets);
            }
        }

        private void OnAchievementEarned(AchievementEarnedMessage message)
        {
            if (AchievementEarnedEvent != null)
            {
                // Progress for the listed achievements is read from the script data key
                // "achievementsProgress"; this handler passes false as the third argument.
                var achievements = Achievement.CreateAchievementsFromGSData(message.ScriptData, "achievementsProgress");
                var earned = EarnedAchievement.Create(message);
                AchievementEarnedEvent(earned, achievements, false);
            }
        }

        /// <summary>
        /// The guild request, acceptance, rejection, kick and removal handlers each build a Guild
        /// from the whole message data and differ only in the event they raise.
        /// </summary>
        private void OnIncomingGuildRequest(ScriptMessage_GUILD_NEW_REQUEST message)
        {
            if (IncomingGuildRequestEvent != null)
            {
                GSData guildData = message.Data;
                Guild guild = Guild.CreateFromGSData(guildData);
                IncomingGuildRequestEvent(guild);
            }
        }

        private void OnGuildRequestNotAccepted(ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED message)
        {
            if (GuildRequestNotAccepted != null)
            {
                GSData guildData = message.Data;
                Guild guild = Guild.CreateFromGSData(guildData);
                GuildRequestNotAccepted(guild);
            }
        }

        private void OnGuildRequestAccepted(ScriptMessage_GUILD_REQUEST_ACCEPTED message)
        {
            if (GuildRequestAccepted != null)
            {
                GSData guildData = message.Data;
                Guild guild = Guild.CreateFromGSData(guildData);
                GuildRequestAccepted(guild);
            }
        }

        /// <summary>
        /// Guild closing carries no payload; the message data is not read.
        /// </summary>
        private void OnGuildClosed(ScriptMessage_GUILD_CLOSED message)
        {
            if (GuildClosedEvent != null)
            {
                GuildClosedEvent();
            }
        }

        private void OnGuildMemberKicked(ScriptMessage_GUILD_GOT_KICKED message)
        {
            if (GuildMemberKicked != null)
            {
                GSData data = message.Data;
                Guild kickedGuild = Guild.CreateFromGSData(data);
                GuildMemberKicked(kickedGuild);
            }
        }

        private void OnGuildMemberRemoved(ScriptMessage_GUILD_REMOVED_PLAYER message)
        {
            if (GuildMemberRemoved != null)
            {
                GSData data = message.Data;
                Guild kickedGuild = Guild.CreateFromGSData(data);
                GuildMemberRemoved(kickedGuild);
            }
        }

        /// <summary>
        /// Relays the sender's event, so subscribers of this class receive it next to the
        /// GameSparks-driven guild events.
        /// </summary>
        private void OnAspirantshipForGuildIdReceived(string guildId)
        {
            if (AspirantshipForGuildIdReceivedEvent != null)
            {
                AspirantshipForGuildIdReceivedEvent(guildId);
            }
        }

        private void OnGMOTDUpdate(ScriptMessage_GUILD_GMOTD_UPDATE message)
        {
            if (GuildMessageOfTheDayEvent != null)
            {
                // The new text is read from the "message" key and passed on without a check.
                string newGMOTD = message.Data.GetString("message");
                GuildMessageOfTheDayEvent(newGMOTD);
            }
        }

        private void OnTeamMessageReceived(TeamChatMessage chat)
        {
            if (TeamMessageReceived != null)
            {
                // The conversion into ChatMessage happens only when someone listens; challenge
                // chat uses the same pattern in OnChallengeChatMessageReceived.
                ChatMessage newMessage = new ChatMessage(chat);
                TeamMessageReceived(newMessage);
            }
        }

        private void OnFriendMessageReceived(FriendMessage message)
        {
            // Unlike most handlers, this reads the logged-in user id and builds the Mail before
            // checking for subscribers, so that work runs for every friend message.
            string playerId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
            GSData data = message.BaseData;
            Mail mail = Mail.CreateFromGSData(data, playerId);

            if (FriendMessageReceivedEvent != null)
            {
                FriendMessageReceivedEvent(mail);
            }
        }

        private void OnFriendshipRequested(ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED message)
        {
            if (FriendshipRequestEvent != null)
            {
                PlayerDetails details = PlayerDetails.Create(message.Data);
                // The relation state is set after PlayerDetails.Create, so it overrides anything
                // Create filled in. Requested marks the sender as asking the local player,
                // declined resets it to NONE, and accepted sets FRIENDS.
                details.Friendship = FriendshipState.REQUESTING_FRIENDSHIP_FROM_ME;
                FriendshipRequestEvent(details);
            }
        }

        private void OnFriendshipDeclined(ScriptMessage_FRIEND_FRIENDSHIP_DECLINED message)
        {
            if (FriendshipRequestDeclinedEvent != null)
            {
                PlayerDetails details = PlayerDetails.Create(message.Data);
                details.Friendship = FriendshipState.NONE;
                FriendshipRequestDeclinedEvent(details);
            }
        }

        private void OnFriendshipAccepted(ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED message)
        {
            if (FriendshipRequestAcceptedEvent != null)
            {
                PlayerDetails details = PlayerDetails.Create(message.Data);
                details.Friendship = FriendshipState.FRIENDS;
                FriendshipRequestAcceptedEvent(details);
            }
        }

        private void OnLobbyStartGame(ScriptMessage_LOBBY_START_GAME obj)
        {
            if (LobbyStartGame != null)
            {
                LobbyStartGame();
            }
        }

        private void OnLobbyGotKicked(ScriptMessage_LOBBY_GOT_KICKED message)
        {
            if (LobbyGotKicked != null)
            {
                LobbyGotKicked();
            }
        }

        private void OnLobbyInvite(ScriptMessage_LOBBY_INVITE invite)
        {
            // Invites without data or without a "lobbyId" key are ignored, even when subscribers
            // exist.
            if (LobbyInvite != null && invite.Data != null && invite.Data.ContainsKey("lobbyId"))
            {
                MultiplayerGameInformation info = new MultiplayerGameInformation();
                info.UpdateFromGSData(invite.Data);

                // The inviting player's details are read from the "player" entry of the same data
                // that filled the game information.
                PlayerDetails creatorDetails = PlayerDetails.Create(invite.Data, 0, "player");
                string lobbyId = invite.Data.GetString("lobbyId");
                LobbyInvite(info, creatorDetails, lobbyId);
            }
        }

        private void OnLobbyGameInfoUpdate(ScriptMessage_LOBBY_UPDATE_GAMEINFO update)
        {
            // Both lobby update handlers pass their event's current delegate into SendLobbyUpdate;
            // a null delegate means no subscribers, and the update is dropped.
            SendLobbyUpdate(update.Data, this.LobbyGameInfoUpdate);
        }

        private void OnLobbyPlayersUpdate(ScriptMessage_LOBBY_UPDATE_PLAYERS update)
        {
            SendLobbyUpdate(update.Data, this.LobbyPlayersUpdate);
        }

        /// <summary>
        /// Shared parser for lobby updates: it creates nothing unless both the data and the handler
        /// are present.
        /// </summary>
        private void SendLobbyUpdate(GSData data, Action<LobbyUpdate> action)
        {
            if (data != null && action != null)
            {
                LobbyUpdate lobbyUpdate = LobbyUpdate.Create(data);
                action(lobbyUpdate);
            }
        }

        private void OnChallengeJoined(ChallengeJoinedMessage message)
        {
            if (PlayerJoinedEvent != null)
            {
                // Who is compared with PlayerDetails.Name among the players of the game being
                // connected, with the local player excluded, and the event carries the matched
                // player's Id. For example, Who "Anna" matching details with Id "p2" raises
                // PlayerJoinedEvent("p2"); with no match, nothing is raised and an error is
                // logged.
                string playerName = message.Who;
                MultiplayerGameInformation info = CommonNetworking.Instance.MatchConnecting.GameInfo;
                List<PlayerDetails> allPlayers = info.GetAllPlayerDetailsExceptLocalPlayerForGameInfo();
                // Find returns the first match, so two players with the same name resolve to the
                // first one in the list.
                PlayerDetails player = allPlayers.Find(p => { return p.Name == playerName; });
                if (player != null)
                {
                    PlayerJoinedEvent(player.Id);
                }
                else
                {
                    Debug.logger.LogError("GameSparksListener", "Player not found for challenge joined message.");
                }
            }
        }

        private void OnChallengeDeclined(ChallengeDeclinedMessage message)
        {
            if (PlayerDeclinedEvent != null)
            {
                // Same lookup as OnChallengeJoined, raising PlayerDeclinedEvent with the matched
                // player's Id.
                string playerName = message.Who;
                MultiplayerGameInformation info = CommonNetworking.Instance.MatchConnecting.GameInfo;
                List<PlayerDetails> allPlayers = info.GetAllPlayerDetailsExceptLocalPlayerForGameInfo();
                PlayerDetails player = allPlayers.Find(p => { return p.Name == playerName; });
                if (player != null)
                {
                    PlayerDeclinedEvent(player.Id);
                }
                else
                {
                    Debug.logger.LogError("GameSparksListener", "Player not found for challenge joined message.");
                }
            }
        }

        private void OnGameStateRequested(ScriptMessage_GAME_STATE_REQUESTED message)
        {
            if (GameStateRequested != null)
            {
                // The raw GSData goes to the single handler set through
                // SetGameStateRequestListener.
                GSData data = message.Data;
                GameStateRequested(data);
            }
        }

        private void OnChallengeLost(ChallengeLostMessage message)
        {
            // Lost and drawn challenges both become ChallengeClosedEvent, so subscribers cannot
            // tell them apart.
            SendChallengeClosed();
        }

        private void OnChallengeDrawn(ChallengeDrawnMessage message)
        {
            SendChallengeClosed();
        }

        private void SendChallengeClosed()
        {
            if (ChallengeClosedEvent != null)
            {
                ChallengeClosedEvent();
            }
        }

        private void OnChallengeIssued(ChallengeIssuedMessage message)
        {
            if (ChallengeIssuedEvent != null)
            {
                string nextChallengeId = message.Challenge.ChallengeId;
                ChallengeIssuedEvent(nextChallengeId);
            }
        }

        private void OnChallengeStarted(ChallengeStartedMessage message)
        {
            if (ChallengeStartedEvent != null)
            {
                string challengeId = message.Challenge.ChallengeId;
                // kickPlayerTime is optional; when it is missing, GetValueOrDefault turns it into
                // 0f.
                float? time = message.ScriptData.GetFloat("kickPlayerTime");
                ChallengeStartedEvent(challengeId, time.GetValueOrDefault());
            }
        }

        private void OnPlayerKickedBecauseAfk(ScriptMessage_GAME_PLAYER_AFK_KICKED obj)
        {
            if (GameKickedBecauseAfk != null)
            {
                GameKickedBecauseAfk();
            }
        }

        private void OnGameSceneLoaded(ScriptMessage_GAME_SCENE_LOADED message)
        {
            if (GameSceneLoaded != null)
            {
                // The scene-loaded, kicked, connected and disconnected handlers each pass on only
                // the "playerId" string from the data.
                string playerId = message.Data.GetString("playerId");
                GameSceneLoaded(playerId);
            }
        }

        private void OnPlayerVoted(ScriptMessage_GAME_PLAYER_VOTED message)
        {
            if (PlayerVotedEvent != null)
            {
                GSData data = message.Data;
                // Both lists come straight from GSData, the ids under "ingamePlayerIds" first and
                // those under "kickedUserIds" second.
                List<string> ingamePlayerIds = data.GetStringList("ingamePlayerIds");
                List<string> votedPlayerIds = data.GetStringList("kickedUserIds");
                PlayerVotedEvent(ingamePlayerIds, votedPlayerIds);
            }
        }

        private void OnPlayerWasKicked(ScriptMessage_GAME_PLAYER_WAS_KICKED message)
        {
            if (PlayerWasKickedFromSessionEvent != null)
            {
                string playerId = message.Data.GetString("playerId");
                PlayerWasKickedFromSessionEvent(playerId);
            }
        }

        private void OnSessionTerminated(SessionTerminatedMessage message)
        {
            if (SessionTerminatedEvent != null)
            {
                SessionTerminatedEvent();
            }
        }

        private void OnActionPlayed(ScriptMessage_GAME_ACTION_PLAYED message)
        {
            // The serialized action is read before the listener checks, because the reconnect path
            // forwards this raw string instead of a decoded object.
            string serializedAction = message.Data.BaseData["gameActionState"] as string;
            // Priority order: an ActionPlayedEvent subscriber wins. Only when there is none does
            // the reconnect handler get the action. With neither, the action is dropped and an
            // error is logged.
            if (ActionPlayedEvent != null)
            {
                // The format is set on Serializer right before loading, so the text is decoded as
                // binary whatever other code set earlier, and the setting stays binary afterwards.
                Serializer.CurrentFormat = Serializer.Format.binary;
                CommonGameActionState gameAction = Serializer.LoadAsText<CommonGameActionState>(serializedAction);
                ActionPlayedEvent(gameAction);
            }
            else if (ActionPlayedWhileReconnectEvent != null)
            {
                Debug.LogWarning("GameSparksListener::OnActionPlayed: Keina Da");
                ActionPlayedWhileReconnectEvent(serializedAction);
            }
            else
            {
                Debug.LogError("GameSparksListener::OnActionPlayed: Action was played without Listener");
            }
        }

        private void OnGameLogicStarted(ScriptMessage_GAME_START_GAMELOGIC message)
        {
            if (GameLogicStartedEvent != null)
            {
                GameLogicStartedEvent();
                // Cleared after the call, so a repeated start message does not run the same
                // callback twice.
                GameLogicStartedEvent = null;
            }
        }

        private void OnMultiplayerPaused(ScriptMessage_GAME_PAUSED message)
        {
            GSData data = message.Data;
            string playerId = data.GetString("playerId");
            bool? isPaused = data.GetBoolean("isPaused");
            // The player id and kick timers are parsed before any check, even when no event ends
            // up raised.
            var timers = PlayerKickTimerData.GetListFromGameSparksData(data);


            // isPaused picks the direction: true raises PlayerLeaveGameEvent, false raises
            // PlayerReturnGameEvent, and a message without the flag raises neither.
            if (isPaused.HasValue)
            {
                if (isPaused.Value)
                {
                    if (PlayerLeaveGameEvent != null)
                    {
                        PlayerLeaveGameEvent(playerId, timers);
                    }
                }
                else
                {
                    if (PlayerReturnGameEvent != null)
                    {
                        PlayerReturnGameEvent(playerId, timers);
                    }
                }
            }
        }

        private void OnChallengeChatMessageReceived(ChallengeChatMessage chat)
        {
            if (ChallengeChatMessageEvent != null)
            {
                ChatMessage newMessage = new ChatMessage(chat);
                ChallengeChatMessageEvent(newMessage);
            }
        }

        private void OnPlayerDisconnection(ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED message)
        {
            if (PlayerDisconnectedEvent != null)
            {
                GSData data = message.Data;
                string id = data.GetString("playerId");
                PlayerDisconnectedEvent(id);
            }
        }

        private void OnTradePrefsChanged(ScriptMessage_GAME_TRADE_PREFS_CHANGED message)
        {
            // A null message or null data is tolerated here, while most other handlers read
            // message.Data directly.
            if (TradePreferencesChanged != null && message != null && message.Data != null)
            {
                // The current game's players are copied into a list and passed with the local
                // player's details to TradePreferences.DictFromJsonList, which reads the
                // "tradePreferences" entries.
                var players = new List<PlayerDetails>(PlayerCollection.Instance.PlayersInCurrentGame.Values);
                PlayerDetails localPlayer = CommonNetworking.Instance.LocalPlayer.Details;
                Dictionary<string, TradePreferences> preferences = 
		    TradePreferences.DictFromJsonList(message.Data, players, localPlayer, "tradePreferences");
                TradePreferencesChanged (preferences);
            }
        }

        private void OnPlayerConnection(ScriptMessage_ACCOUNT_PLAYER_CONNECTED message)
        {
            if (PlayerConnectedEvent != null)
            {
                GSData data = message.Data;
                string id = data.GetString("playerId");
                PlayerConnectedEvent(id);
            }
        }

        private void OnPlayCyrevioPlayerRewarded(ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED message)
        {
            if (PlayCyrevioPlayerRewardedEvent != null)
            {
                var data = message.Data;
                // Missing values become 0; for example, data holding only 50 coins raises (50, 0).
                int? coins = data.GetInt("coins");
                int? tickets = data.GetInt("tickets");
                PlayCyrevioPlayerRewardedEvent(coins.GetValueOrDefault(), tickets.GetValueOrDefault());
            }
        }

        private void OnMultiplayerResult(ScriptMessage_GAME_MULTIPLAYER_RESULT message)
        {
            if (MultiplayerResult != null)
            {
                // Forwarded unparsed, so subscribers read the result fields from the GSData
                // themselves.
                MultiplayerResult(message.Data);
            }
        }

        private void OnGameWonByServer(ScriptMessage_GAME_WON_BY_SERVER message)
        {
            if (GameWonByServer != null)
            {
                // Only the local player's statistics are pulled from the message.
                ServerStatistics.StatsForPlayer localPlayerStats = ServerStatistics.CreateLocalPlayerStatsFromGSData(message.Data);
                GameWonByServer(localPlayerStats);
            }
        }

        private void OnCustomMatchRealTimeCreated(ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED message)
        {
            // The match is built even with no subscriber. There is no access-token check here,
            // unlike OnMatchFoundMessage, and port must be present because GetInt("port").Value
            // throws InvalidOperationException on a missing value.
            var data = message.Data;

            RTMatchData match = new RTMatchData();
            match.host = data.GetString("host");
            match.port = data.GetInt("port").Value;
            match.accessToken = data.GetString("accessToken");
            match.matchID = data.GetString("matchId");
            // Players come from the "opponents" list here, whereas OnMatchFoundMessage uses the
            // message's Participants.
            match.rtPlayers = RTPlayer.CreateListFromScriptData(data, "opponents");

            if (RealTimeMatchFound != null)
            {
                RealTimeMatchFound(match);
            }
        }

        /// <summary>
        /// Lets other code raise RealTimeMatchFound with a match it built itself, reaching the same
        /// subscribers as the two message handlers.
        /// </summary>
        public void ThrowRealTimeMatchFoundEvent(RTMatchData rtMatchData)
        {
            if (RealTimeMatchFound != null)
            {
                RealTimeMatchFound(rtMatchData);
            }
        }
    }
}
