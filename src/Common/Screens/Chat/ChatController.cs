/*
 * Keeps one instance each of the system, game, guild and lobby chat channels, plus a map of
 * whisper chats keyed by player id, and creates or shuts them down on request. Start subscribes to
 * incoming team messages and creates the system channel, and OnDisable undoes both. A private
 * message from another player with no whisper chat yet opens one and seeds it with that message.
 * New entries from every whisper chat are relayed through one event. FindPlayerName turns a typed
 * name into a player id, searching local lists before asking the server.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity.Utilities;
using Common.Screens.Chat;
using GameSparks.Api.Messages;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Screens.Chat
{
    public class ChatController : MonoBehaviourSingleton<ChatController>
    {
        #region accessors

        public ChatGame GameChat { get; private set; }

        public ChatGuild GuildChat { get; private set; }

        public ChatLobby LobbyChat { get; private set; }

        public ChatSystem SystemChat { get; private set; }

        #endregion

        #region methods

        /// <summary>
        /// Keyed by the other player's id; GetWhisperChat is the only place entries are added, and
        /// nothing here removes them.
        /// </summary>
        Dictionary<string, ChatWhisper> whisperChats = new Dictionary<string, ChatWhisper>();

        private void Start()
        {
            CommonNetworking.Instance.GameSparksListener.TeamMessageReceived += OnTeamMessageReceived;
            CreateSystemChat();
        }

        private void OnDisable()
        {
            // Removes the handler added in Start so the listener stops calling into this
            // controller while it is disabled.
            CommonNetworking.Instance.GameSparksListener.TeamMessageReceived -= OnTeamMessageReceived;
            CloseSystemChat();
        }

        private void OnTeamMessageReceived(ChatMessage message)
        {
            // Handles only PLAYER_CHAT messages that open a new conversation: messages from a
            // sender who already has a whisper chat, and the local player's own messages, are
            // ignored here.
            if (message.teamType == "PLAYER_CHAT" && !whisperChats.ContainsKey(message.fromId) && message.fromId != CommonNetworking.Instance.LocalPlayer.LoggedInUserId)
            {
                ChatWhisper chat = GetWhisperChat(message.fromId);
                chat.InjectFirstMessage(message);
            }
        }

        /// <summary>
        /// Matches case-insensitively and stops at the first hit, checking friends, then guild
        /// members (only when the player is in a guild), then opponents. For a local hit the
        /// callback runs at once; otherwise it runs when the server replies. Example: typing
        /// "ALICE" with a friend stored as "Alice" yields displayName "Alice" and that friend's id,
        /// with no network call.
        /// </summary>
        public void FindPlayerName(string possibleName, Action<PlayerIDNamePair> ResultMethod)
        {
            PlayerIDNamePair IDName = new PlayerIDNamePair();

            // ToLower uses the current culture, so the match follows that culture's casing rules.
            string lowerCaseName = possibleName.ToLower();
            // friends
            List<PlayerDetails> friends = CommonNetworking.Instance.LocalPlayer.Friends.Friends;
            PlayerDetails foundDetail = friends.Find(detail => detail.Name.ToLower() == lowerCaseName);

            if (foundDetail == null)
            {
                // guild
                if (CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null)
                {
                    List<PlayerDetails> guild = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Details.Members;
                    foundDetail = guild.Find(detail => detail.Name.ToLower() == lowerCaseName);
                } 
            }

            if (foundDetail == null)
            {
                // opponents
                List<PlayerDetails> opponents = PlayerCollection.Instance.GetOpponentPlayerDetails();
                foundDetail = opponents.Find(detail => detail.Name.ToLower() == lowerCaseName);
            }

            if (foundDetail != null)
            {
                // The result takes the stored spelling of the name, not the caller's input.
                IDName.displayName = foundDetail.Name;
                IDName.playerId = foundDetail.Id;
                IDName.isOnline = foundDetail.IsOnline;
                ResultMethod.Invoke(IDName);
            }
            else
            {
                // The lambda captures the struct IDName, fills it from the server's reply, and
                // hands it to the caller later.
                CommonNetworking.Instance.GameSparksSender.SendChatGetPlayerId(possibleName, (playerId, playerName, isOnline) => {
                    IDName.displayName = playerName;
                    IDName.playerId = playerId;
                    IDName.isOnline = isOnline;
                    ResultMethod.Invoke(IDName);
                });
            }
        }

        /// <summary>
        /// The chat is created on demand, so the first whisper to a new player also opens that
        /// conversation.
        /// </summary>
        public void Whisper(string playerId, string message)
        {
            ChatWhisper chat = GetWhisperChat(playerId);
            chat.SendMessage(message);
        }

        /// <summary>
        /// Creates the chat lazily and subscribes to its messages only at creation, so each chat
        /// forwards each message to OnNewWhisperChat once.
        /// </summary>
        private ChatWhisper GetWhisperChat(string playerId)
        {
            ChatWhisper chat = null;
            if (!whisperChats.TryGetValue(playerId, out chat))
            {
                chat = new ChatWhisper(playerId);
                chat.OnNewChatMessage += OnNewWhisperChatMessage;
                whisperChats.Add(playerId, chat);
            }

            return chat;
        }

        public event Action<ChatEntry> OnNewWhisperChat;


        /// <summary>
        /// Checks for null because the event has no handlers until a listener subscribes.
        /// </summary>
        private void OnNewWhisperChatMessage(ChatEntry entry)
        {
            if (OnNewWhisperChat != null)
            {
                OnNewWhisperChat(entry);
            }
        }

        #region system

        /// <summary>
        /// Creating is idempotent: a second call keeps the existing channel. The game and guild
        /// pairs below follow the same pattern.
        /// </summary>
        private void CreateSystemChat()
        {
            if (SystemChat == null)
            {
                SystemChat = new ChatSystem();
            }
        }

        /// <summary>
        /// ShutDown runs before the field is cleared, so a later CreateSystemChat builds a fresh
        /// channel.
        /// </summary>
        private void CloseSystemChat()
        {
            if (SystemChat != null)
            {
                SystemChat.ShutDown();
                SystemChat = null;
            }
        }

        #endregion

        #region game
        public void CreateGameChat()
        {
            if (GameChat == null)
            {
                GameChat = new ChatGame();
            }
        }

        public void CloseGameChat()
        {
            if (GameChat != null)
            {
                GameChat.ShutDown();
                GameChat = null;
            }
        }

        #endregion

        #region guild

        public void CreateGuildChat()
        {
            if (GuildChat == null)
            {
                GuildChat = new ChatGuild();
            }
        }

        public void CloseGuildChat()
        {
            if (GuildChat != null)
            {
                GuildChat.ShutDown();
                GuildChat = null;
            }
        }

        #endregion

        #region lobby

        /// <summary>
        /// Unlike the other channels, a second create of the lobby chat is logged as an error, and
        /// the existing channel is kept.
        /// </summary>
        public void CreateLobbyChat()
        {
            if (LobbyChat == null)
            {
                LobbyChat = new ChatLobby();
            }
            else
            {
                Debug.LogError("LobbyChat already created!");
            }
        }

        public void CloseLobbyChat()
        {
            if (LobbyChat != null)
            {
                LobbyChat.ShutDown();
                LobbyChat = null;
            }
        }

        /// <summary>
        /// Injects a locally built message into the lobby channel through its receive path, as if
        /// it had arrived from the network. It has an empty sender id and a localized system
        /// display name. It does nothing when no lobby chat is open.
        /// </summary>
        public void AddLobbyChatSystemMessage(string message)
        {
            if (LobbyChat == null)
                return;

            ChatMessage chatMessage = new ChatMessage();
            chatMessage.displayName = (string)new LString("chat_filter_system");
            chatMessage.teamType = LobbyChat.TeamType;
            chatMessage.fromId = string.Empty;
            chatMessage.message = message;
            LobbyChat.OnMessageReceived(chatMessage);
        }

        #endregion

        #region DEBUG

        /// <summary>
        /// Skipped entirely in production. Otherwise the text is posted to the system channel with
        /// a "DEBUG: " prefix, using the SystemChat that Start creates.
        /// </summary>
        public void DebugLogViaChat(string messageRaw)
        {
            if (CommandLineController.Instance.IsProductionEnvironment)
                return;

            ChatMessage chatMessage = new ChatMessage();
            chatMessage.displayName = string.Empty;
            chatMessage.teamType = SystemChat.TeamType;
            chatMessage.fromId = string.Empty;
            chatMessage.message = string.Format("DEBUG: {0}", messageRaw);
            SystemChat.OnMessageReceived(chatMessage);
        }

        #endregion

        #endregion
    }

    #region Structs

    /// <summary>
    /// Carries a player's id, display name and online flag from lookups and chat entries to their
    /// consumers.
    /// </summary>
    public struct PlayerIDNamePair
    {
        public string playerId;
        public string displayName;
        public bool isOnline;

        public PlayerIDNamePair(string id, string name, bool online)
        {
            this.playerId = id;
            this.displayName = name;
            this.isOnline = online;
        }
        public override string ToString()
        {
            return string.Format("(id: {0}, name: {1}, isOnline: {2})", playerId, displayName, isOnline);
        }
    }

    public struct ChatEntry
    {
        public DateTime timestamp;
        public PlayerIDNamePair idNamePair;
        public string message;

        /// <summary>
        /// The display name fills both the id and the name slots, and the player is marked offline.
        /// </summary>
        public ChatEntry(string displayName, string messageText)
        {
            // The timestamp is the local time when the entry is built, not when the message was
            // sent.
            timestamp = DateTime.Now;
            idNamePair = new PlayerIDNamePair(displayName, displayName, false);
            message = messageText;
        }

        public ChatEntry(ChatMessage chatMessage)
        {
            timestamp = DateTime.Now;
            // The online flag is always false here because chat messages carry no presence
            // information.
            idNamePair = new PlayerIDNamePair(chatMessage.fromId, chatMessage.displayName, false);
            message = chatMessage.message;
        }
    }

    #endregion
    
    #region ChatBase classes

    public class ChatGame : ChatBase
    {
        /// <summary>
        /// Each channel identifies itself by this team type string; the lobby uses it both when
        /// sending and when building system messages.
        /// </summary>
        public override string TeamType { get { return "GAMECHAT"; } }

        protected override void AddGameSparksListener()
        {
            CommonNetworking.Instance.GameSparksListener.ChallengeChatMessageEvent += OnMessageReceived;
        }

        protected override void RemoveGameSparksListener()
        {
            CommonNetworking.Instance.GameSparksListener.ChallengeChatMessageEvent -= OnMessageReceived;
        }

        public override void SendMessage(string message)
        {
            CommonNetworking.Instance.GameSparksSender.SendChatMessageChallenge(message);
        }
    }

    public class ChatGuild : ChatBase
    {
        public override string TeamType { get { return "GUILD"; } }

        /// <summary>
        /// Only the send path is overridden for guild chat; the base class supplies the listener
        /// setup.
        /// </summary>
        public override void SendMessage(string message)
        {
            CommonNetworking.Instance.GameSparksSender.SendGuildChatMessage(message);
        }
    }

    public class ChatLobby : ChatBase
    {
        public override string TeamType { get { return "LOBBY"; } }

        public override void SendMessage(string message)
        {
            // The lobby id is read each time a message is sent, so messages go to whichever lobby
            // is current.
            string lobbyId = CommonNetworking.Instance.Lobby.LobbyId;
            CommonNetworking.Instance.GameSparksSender.SendTeamChatMessage(lobbyId, TeamType, message);
        }
    }

    #endregion
}
