/*
 * Drives an in-game chat panel. Init subscribes to the local player's details and to each chat
 * channel whose filter toggle is assigned, and DeInit removes those subscriptions again. Every
 * incoming message, system notice and local echo goes through AddEntry, which clones the entry
 * prefab and shows or hides the clone according to enabledFilter, the list the toggles keep in
 * sync. chatMode selects the channel that SubmitMessage sends typed text to, after the command
 * controller and the cheat component have had a chance to consume it. The Begin...Chat methods set
 * that mode and refresh the header, and SubmitMessage relies on Start having found the command
 * controller.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity.Utilities;
using Common.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.Localization;
using UnityGameBase.Core.XUI;
using lString = UnityGameBase.Core.Globalization.LString;
using AuthType = Common.Net.AuthenticationType;

namespace Common.Screens.Chat
{
    public class ChatPanel : MonoBehaviour
    {
        /// <summary>
        /// Read by the chat screen's fade logic, which keeps the panel shown while the user is
        /// typing.
        /// </summary>
        public bool IsInputFieldFocused
        {
            get { return input.isFocused; }
        }

        [SerializeField]
        private InputField input;

        [SerializeField]
        private Transform contentContainer;

        /// <summary>
        /// Its rect width is read each time an entry is created and passed to that entry as
        /// PanelSize.
        /// </summary>
        [SerializeField]
        private RectTransform contentSizeDeterminer;
        
        /// <summary>
        /// Template cloned by AddEntry. Init deactivates it so the template itself never shows, and
        /// AddEntry activates each clone explicitly.
        /// </summary>
        [SerializeField]
        private ChatUIEntry entryPrefab;

        [SerializeField, Tooltip("Used for calculation of 'is mouse over panel'?")]
        private RectTransform backgroundPanel;

        [SerializeField]
        private Toggle toggleWhisperChat;

        [SerializeField]
        private Toggle toggleGuildChat;

        [SerializeField]
        private Toggle toggleGameChat;

        [SerializeField]
        private Toggle toggleSystemChat;

        [SerializeField]
        private Button sendButton;

        /// <summary>
        /// Counts toward IsCursorOverPanel only while it is active in the hierarchy.
        /// </summary>
        [SerializeField]
        private RectTransform filterCollisionBox;

        [SerializeField]
        private ExpandablePanel filterPanel;

        [SerializeField]
        private LocalizedTextComponent header;

        /// <summary>
        /// All are switched together by ActivateMessageIndicator and are only turned on while the
        /// panel does not count as visible.
        /// </summary>
        [SerializeField]
        private GameObject[] newMessageIndicators;

        /// <summary>
        /// When assigned, its activeSelf decides whether the panel counts as visible for the
        /// indicators; otherwise this object's own activeSelf is used.
        /// </summary>
        [SerializeField]
        private GameObject objectForMessageIndicatorDisplayCheck_Optional;

        /// <summary>
        /// Holds every entry created by AddEntry, in the order it was added. GetText, UpdateList
        /// and SetAlphaForEntries walk it, and ClearEntries destroys its entries and empties it.
        /// </summary>
        private List<ChatUIEntry> chatEntries = new List<ChatUIEntry>();
        /// <summary>
        /// Chat types whose entries are currently shown. Init seeds it from the toggles' initial
        /// states, the toggle handlers change it, and BeginLobbyChat and StopChat add and remove
        /// Lobby.
        /// </summary>
        private List<ChatType> enabledFilter = new List<ChatType>();
        /// <summary>
        /// Whisper target set by BeginWhisperChat, used by SubmitMessage for sending and by
        /// UpdateHeader for the header suffix.
        /// </summary>
        private PlayerIDNamePair whisperPlayerID;
        /// <summary>
        /// Channel that SubmitMessage sends to. With System or None there is no matching send case,
        /// so text is only checked for commands and then cleared.
        /// </summary>
        private ChatType chatMode = ChatType.System;
        private ChatCommandController commandController;
        /// <summary>
        /// Passed as dontFadeInOnStart for the welcome entry and cleared on logout together with
        /// isLoggedIn.
        /// </summary>
        private bool welcomeInfoShown = false;
        /// <summary>
        /// Remembers the last seen authentication state so that LocalPlayerUpdated reacts only to
        /// login and logout transitions, not to every change of details.
        /// </summary>
        private bool isLoggedIn = false;

        /// <summary>
        /// Each channel's entry color; the Game, Guild and Whisper colors are also turned into hex
        /// for the header's rich-text tag.
        /// </summary>
        [SerializeField]
        Color GuildChatColor = new Color(0.36328125f, 1f, 0f);

        [SerializeField]
        Color GameChatColor = new Color(0.30078125f, 0.5859375f, 0.78125f);

        [SerializeField]
        Color WhisperChatColor = new Color(0.9921875f, 0.48995984f, 0.99609375f);

        [SerializeField]
        Color SystemChatColor = new Color(0.87890625f, 0.502008f, 0.1171875f);

        void Start()
        {
            // Looked up once here. SubmitMessage calls it for every non-empty message, so it must
            // exist in the scene before anything is sent.
            commandController = FindObjectOfType<ChatCommandController>();
        }

        /// <summary>
        /// Only affects entries that already exist; entries added later are not changed.
        /// </summary>
        public void SetAlphaForEntries(float alpha, float delay = 0)
        {
            foreach (var entry in chatEntries)
            {
                entry.FadeTo(alpha, delay);
            }
        }

        /// <summary>
        /// Without a background panel this returns false, even when the cursor is over the filter
        /// box. Since no camera is passed, the mouse position is tested as for an overlay canvas.
        /// </summary>
        public bool IsCursorOverPanel()
        {
            if (backgroundPanel == null)
            {
                return false;
            }

            var isOver = RectTransformUtility.RectangleContainsScreenPoint(backgroundPanel, Input.mousePosition);

            if (filterCollisionBox.gameObject.activeInHierarchy)
            {
                isOver |= RectTransformUtility.RectangleContainsScreenPoint(filterCollisionBox, Input.mousePosition);
            }
            return isOver;
        }

        /// <summary>
        /// Builds one "name: message" line per entry, including entries hidden by the filter. An
        /// empty list gives an empty string.
        /// </summary>
        public string GetText()
        {
            string result = string.Empty;

            foreach (var entry in chatEntries)
            {
                result += entry.ChatEntry.idNamePair.displayName + ": " + entry.ChatEntry.message + "\n";
            }

            return result;
        }

        public void CloseFilterPanel()
        {
            if (filterPanel != null)
            {
                filterPanel.Show(false);
            }
        }

        /// <summary>
        /// Adds listeners and handlers each time it runs, so each call needs a matching DeInit. It
        /// calls LocalPlayerUpdated immediately, so a player who is already logged in gets the
        /// welcome entry without waiting for a details change. Guild and game chats are created
        /// here only when their toggles are assigned; the system chat is subscribed without being
        /// created.
        /// </summary>
        public void Init()
        {
            CommonNetworking.Instance.LocalPlayer.DetailsChanged += LocalPlayerUpdated;

            LocalPlayerUpdated();

            CloseFilterPanel();
            
            entryPrefab.gameObject.SetActive(false);

            if (toggleWhisperChat != null)
            {
                toggleWhisperChat.onValueChanged.AddListener(OnToggleWhisperChat);
                ChatController.Instance.OnNewWhisperChat += OnNewWhisperChat;

                // Seeds the filter from the toggle's starting state, because onValueChanged only
                // fires on later changes.
                if (toggleWhisperChat.isOn) { enabledFilter.Add(ChatType.WhisperChat); }
            }

            if (toggleGuildChat != null)
            {
                toggleGuildChat.onValueChanged.AddListener(OnToggleGuildChat);
                // The guild chat is created before subscribing because GuildChat is read on the
                // next step.
                ChatController.Instance.CreateGuildChat();

                ChatController.Instance.GuildChat.OnNewChatMessage += OnNewGuildChat;

                if (toggleGuildChat.isOn) { enabledFilter.Add(ChatType.GuildChat); }

				// Message-of-the-day text arrives both through its own event and after guild
				// updates, and both routes end in NewGMOTDMessage.
				CommonNetworking.Instance.GameSparksListener.GuildMessageOfTheDayEvent += NewGMOTDMessage;
				CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedUniqueEvent += AddGuildMessageOfTheDay;
            }

            if (toggleGameChat != null)
            {
                toggleGameChat.onValueChanged.AddListener(OnToggleGameChat);
                ChatController.Instance.CreateGameChat();

                ChatController.Instance.GameChat.OnNewChatMessage += OnNewGameChat;

                if (toggleGameChat.isOn) { enabledFilter.Add(ChatType.GameChat); }
            }
            
            if (toggleSystemChat != null)
            {
                toggleSystemChat.onValueChanged.AddListener(OnToggleSystemChat);

                ChatController.Instance.SystemChat.OnNewChatMessage += OnNewSystemChat;

                if (toggleSystemChat.isOn) { enabledFilter.Add(ChatType.System); }
            }

            if (sendButton != null)
            {
                sendButton.onClick.AddListener(OnSendButtonClicked);
            }

            if (GameRoot.UsesMobileInput())
            {
                // Removing the handler first means a repeated Init does not attach the touch
                // handler twice.
                input.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
                input.TouchKeyboardInputFinishedEvent += OnTouchKeyboardInputFinished;
            }
            else
            {
                // On desktop, the end of editing only counts as a submit if the Submit button went
                // down this frame, so leaving the field without pressing it sends nothing.
                input.onEndEdit.AddListener(CheckMessageEnteredForDesktop);
            }

            // Applies the seeded filter and the header to entries that already exist, such as the
            // welcome entry added by LocalPlayerUpdated above.
            UpdateList();
            UpdateHeader();

            DeactivateNewMessageIndicator();
        }

        void ShowWelcomeScreenEntry()
        {
            // Posts the localized welcome notice as a system entry without raising the new-message
            // indicator.
            AddSystemEntry(new lString("chat_welcome_info"), welcomeInfoShown, false);
            welcomeInfoShown = true;
        }

        /// <summary>
        /// Undoes Init's subscriptions. Guild and game chats are unsubscribed and closed only if
        /// the controller still holds them. The lobby handler is removed as well, covering a
        /// BeginLobbyChat that had no matching StopChat.
        /// </summary>
        public void DeInit()
        {
            CommonNetworking.Instance.LocalPlayer.DetailsChanged -= LocalPlayerUpdated;

            if (toggleWhisperChat != null)
            {
                toggleWhisperChat.onValueChanged.RemoveListener(OnToggleWhisperChat);
                ChatController.Instance.OnNewWhisperChat -= OnNewWhisperChat;
            }

            if (toggleGuildChat != null)
            {
                toggleGuildChat.onValueChanged.RemoveListener(OnToggleGuildChat);

                if (ChatController.Instance.GuildChat != null)
                {
                    ChatController.Instance.GuildChat.OnNewChatMessage -= OnNewGuildChat;
                    ChatController.Instance.CloseGuildChat();

					CommonNetworking.Instance.GameSparksListener.GuildMessageOfTheDayEvent -= NewGMOTDMessage;   
					CommonNetworking.Instance.LocalPlayer.Guilds.GuildUpdatedUniqueEvent -= AddGuildMessageOfTheDay;
                }
            }

            if (toggleGameChat != null)
            {
                toggleGameChat.onValueChanged.RemoveListener(OnToggleGameChat);

                if (ChatController.Instance.GameChat != null)
                {
                    ChatController.Instance.GameChat.OnNewChatMessage -= OnNewGameChat;
                    ChatController.Instance.CloseGameChat();
                }
            }
            
            if (sendButton != null)
            {
                sendButton.onClick.RemoveListener(OnSendButtonClicked);
            }

            if (ChatController.Instance.LobbyChat != null)
            {
                ChatController.Instance.LobbyChat.OnNewChatMessage -= OnNewLobbyChat;
            }

            if (GameRoot.UsesMobileInput())
            {
                input.TouchKeyboardInputFinishedEvent -= OnTouchKeyboardInputFinished;
            }
            else
            {
                input.onEndEdit.RemoveListener(CheckMessageEnteredForDesktop);
            }

            if (toggleSystemChat != null)
            {
                toggleSystemChat.onValueChanged.RemoveListener(OnToggleSystemChat);
                ChatController.Instance.SystemChat.OnNewChatMessage -= OnNewSystemChat;
            }
        }

        /// <summary>
        /// Only the entry objects and the list are cleared; the filter and the indicators stay as
        /// they are.
        /// </summary>
        public void ClearEntries()
        {
            foreach (var entry in chatEntries)
            {
                Destroy(entry.gameObject);
            }

            chatEntries.Clear();
        }

        public void ActivateInputField()
        {
            // ActivateInputField starts text editing, and Select gives the field focus in the
            // event system.
            input.ActivateInputField();
            input.Select();
        }

        /// <summary>
        /// Variant for callers that also want the input field focused before the whisper starts.
        /// </summary>
        public void BeginExternalWhisperChat(PlayerIDNamePair pair)
        {
            ActivateInputField();
            BeginWhisperChat(pair);
        }

        /// <summary>
        /// Used to start outgoing whisper messages
        /// </summary>
        /// <param name="pair">Player identifier and display name.</param>
        public void BeginWhisperChat(PlayerIDNamePair pair)
        {
            // An offline player still becomes the whisper target. The notice only warns and does
            // not cancel the switch.
            if (!pair.isOnline)
            {
                var text = new lString("chat_player_offline").Params(pair.displayName);

                AddSystemEntry(text, false, true);
            }

            // Discards any half-typed text before the target changes.
            this.input.text = string.Empty;

            whisperPlayerID = pair;
            chatMode = ChatType.WhisperChat;
            UpdateHeader();
        }

        public void BeginGuildChat()
        {
            this.input.text = string.Empty;

            // Guild mode is entered only when the player has a guild. Otherwise the mode and
            // header stay unchanged and a notice is posted instead.
            if (CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null)
            {
                chatMode = ChatType.GuildChat;
                UpdateHeader();
            }
            else
            {
                AddSystemEntry(new lString("chat_no_guild"), false, true);
            }
        }

        public void BeginGameChat()
        {
            this.input.text = string.Empty;

            // Game mode needs both an assigned game toggle and a running multiplayer session.
            // Otherwise the mode stays as it is and a notice is shown.
            if (toggleGameChat != null && CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                chatMode = ChatType.GameChat;
                UpdateHeader();
            }
            else
            {
                AddSystemEntry(new lString("chat_no_multiplayer"), false, true);
            }
        }

        /// <summary>
        /// Leaves lobby chat: the Lobby filter is removed, the mode becomes None so nothing is sent
        /// until a Begin method runs, the lobby chat is closed, and all entries are destroyed, not
        /// only lobby entries.
        /// </summary>
        public void StopChat()
        {
            enabledFilter.Remove(ChatType.Lobby);

            chatMode = ChatType.None;
            ChatController.Instance.LobbyChat.OnNewChatMessage -= OnNewLobbyChat;
            ChatController.Instance.CloseLobbyChat();
            
            ClearEntries();
        }

        public void BeginLobbyChat()
        {
            // The Contains check keeps Lobby in the filter only once, even if this method is
            // called repeatedly.
            if (!enabledFilter.Contains(ChatType.Lobby))
            {
                enabledFilter.Add(ChatType.Lobby);
            }

            chatMode = ChatType.Lobby;
            ChatController.Instance.CreateLobbyChat();
            ChatController.Instance.LobbyChat.OnNewChatMessage += OnNewLobbyChat;
        }

        public void DeactivateNewMessageIndicator()
        {
            ActivateMessageIndicator(false);
        }

        /// <summary>
        /// Acts only on transitions. For example, the first call after authentication becomes
        /// non-None while isLoggedIn is false clears old entries, posts the welcome and the guild
        /// message of the day, and shows the guild toggle only for guild members; later calls while
        /// still authenticated do nothing. When the AuthType returns to None, entries are wiped and
        /// both flags are reset, so the next login repeats the welcome.
        /// </summary>
        void LocalPlayerUpdated()
        {
            if (CommonNetworking.Instance.Authentication.AuthType != AuthType.None && !isLoggedIn)
            {
                isLoggedIn = true;
                ClearEntries();
                ShowWelcomeScreenEntry();
                AddGuildMessageOfTheDay();

                if (toggleGuildChat != null)
                {
                    toggleGuildChat.gameObject.SetActive(CommonNetworking.Instance.LocalPlayer.Details.IsInGuild());
                }
            }
            else if (CommonNetworking.Instance.Authentication.AuthType == AuthType.None && isLoggedIn)
            {
                ClearEntries();
                isLoggedIn = false;
                welcomeInfoShown = false;
            }
        }

        /// <summary>
        /// Pulls the current guild's message of the day at login and after guild updates. A player
        /// without a guild gets nothing.
        /// </summary>
        void AddGuildMessageOfTheDay()
        {
            if (CommonNetworking.Instance.LocalPlayer.Guilds.Guild == null)
            {
                return;
            }

            string message = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.MessageOfTheDay;
            NewGMOTDMessage(message);
        }

        void NewGMOTDMessage(string message)
        {
            // Null or empty messages are ignored, as are players without a guild. The message is
            // posted as a guild entry labeled with the guild name, without raising the indicator.
            if (!string.IsNullOrEmpty(message) && CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null)
            {
                var guildName = CommonNetworking.Instance.LocalPlayer.Guilds.Guild.Name;
                ChatEntry entry = new ChatEntry(guildName, message);

                OnNewGuildChat(entry, false);
            }
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        void OnSendButtonClicked()
        {
            SubmitMessage(input.text);
        }

        /// <summary>
        /// Matches the system chat's one-argument event and uses the default indicator setting,
        /// which is on.
        /// </summary>
        void OnNewSystemChat(ChatEntry entry)
        {
            AddEntry(entry, ChatType.System);
        }

        void OnNewSystemChat(ChatEntry entry, bool showMessageIndicator)
        {
            AddEntry(entry, ChatType.System, showMessageIndicator);
        }
		
		void AddGuildMasterMessage(ChatEntry entry)
		{
			AddEntry(entry, ChatType.GuildChat, string.Empty, false, true);
        }

        void OnNewGameChat(ChatEntry entry)
        {
            AddEntry(entry, ChatType.GameChat, string.Empty, false, true);
        }
        
        /// <summary>
        /// Live guild messages raise the indicator; the two-argument overload lets the message of
        /// the day skip it.
        /// </summary>
        void OnNewGuildChat(ChatEntry entry)
        {
            AddEntry(entry, ChatType.GuildChat, showMessageIndicator : true);
        }

        void OnNewGuildChat(ChatEntry entry, bool showMessageIndicator)
        {
            AddEntry(entry, ChatType.GuildChat, showMessageIndicator);
        }

        /// <summary>
        /// Used to display incoming whisper messages.
        /// </summary>
        /// <param name="entry">Entry.</param>
        void OnNewWhisperChat(ChatEntry entry)
        {
            AddEntry(entry, ChatType.WhisperChat);
        }

        /// <summary>
        /// Reads the toggle's isOn rather than val; when called from onValueChanged the two are the
        /// same. The list and header are then refreshed so the change shows at once.
        /// </summary>
        void OnToggleSystemChat(bool val)
        {
            if (toggleSystemChat.isOn)
            {
                enabledFilter.Add(ChatType.System);
            }
            else
            {
                enabledFilter.Remove(ChatType.System);
            }
            
            UpdateList();
            UpdateHeader();
        }

        void OnNewLobbyChat(ChatEntry entry)
        {
            AddEntry(entry, ChatType.Lobby);
        }

        void OnToggleGuildChat(bool val)
        {
            if (toggleGuildChat.isOn)
            {
                enabledFilter.Add(ChatType.GuildChat);
            }
            else
            {
                enabledFilter.Remove(ChatType.GuildChat);
            }

            UpdateList();
            UpdateHeader();
        }

        void OnToggleGameChat(bool val)
        {
            if (toggleGameChat.isOn)
            {
                enabledFilter.Add(ChatType.GameChat);
            }
            else
            {
                enabledFilter.Remove(ChatType.GameChat);
            }

            UpdateList();
            UpdateHeader();
        }

        void OnToggleWhisperChat(bool val)
        {
            if (toggleWhisperChat.isOn)
            {
                enabledFilter.Add(ChatType.WhisperChat);
            }
            else
            {
                enabledFilter.Remove(ChatType.WhisperChat);
            }

            UpdateList();
            UpdateHeader();
        }

        void UpdateList()
        {
            // Shows entries whose type is in the filter and hides the rest. For example, with only
            // GuildChat enabled a System entry is deactivated but kept in the list, so turning
            // System back on shows it again.
            foreach (var entry in chatEntries)
            {
                entry.gameObject.SetActive(enabledFilter.Contains(entry.ChatType));
            }
        }

        /// <summary>
        /// The header is the localized headline. In Game, Guild or Whisper mode a colored suffix
        /// follows that names the channel, plus the whisper target in Whisper mode; in every other
        /// mode the headline stands alone.
        /// </summary>
        void UpdateHeader()
        {
            if (header != null)
            {
                string headerText = new lString("chat_headline");
                string editingColor = GetRichTextColor(chatMode);

                switch (chatMode)
                {
                    case ChatType.GameChat:
                        headerText += editingColor + " (" + new lString("chat_filter_gamechat") + ")</color>";
                        break;

                    case ChatType.GuildChat:
                        headerText += editingColor + " (" + new lString("chat_filter_guilds") + ")</color>";
                        break;

                    case ChatType.WhisperChat:
                        headerText += editingColor + " (" + new lString("chat_filter_whisper") + " : " + whisperPlayerID.displayName + ")</color>";
                        break;
                }
                
                header.text = headerText;
            }
        }

        /// <summary>
        /// The command controller sees the message first, and the cheat component sees it only if
        /// no command took it. Sending happens only for unhandled text and only while connected;
        /// when offline, commands still run but the offline notice is posted. Any non-empty message
        /// clears the input afterwards. On desktop the field is refocused first, while mobile input
        /// is left unfocused.
        /// </summary>
        protected virtual void SubmitMessage(string message)
        {
            if (!GameRoot.UsesMobileInput())
            {
                ActivateInputField();
            }

            if (!string.IsNullOrEmpty(message))
            {
                bool commandHandled = commandController.HandleMessage(this, message);

                commandHandled = !commandHandled ? MonoBehaviourSingleton<ChatCheatingComponent>.Instance.HandleMessage(message) : commandHandled;

                if (!CommonNetworking.Instance.IsConnected)
                {
                    AddSystemEntry(new lString("you_are_offline"), false, true);
                }
                else if (!commandHandled)
                {
                    switch (chatMode)
                    {
                        case ChatType.GameChat:
                            ChatController.Instance.GameChat.SendMessage(message);
                            break;
                            
                        case ChatType.GuildChat:
                            ChatController.Instance.GuildChat.SendMessage(message);
                            break;

                        case ChatType.WhisperChat:
                            // Outgoing whispers are added locally right away, with the target's
                            // name passed as toPlayer. Start fading is turned off and alpha is set
                            // to 1 at once, so the sent line is fully visible immediately.
                            var entry = AddEntry(new ChatEntry(whisperPlayerID.displayName, message), chatMode, whisperPlayerID.displayName, false, true);
                            entry.AllowStartFade = false;
                            entry.FadeTo(1.0f, 0);
                            ChatController.Instance.Whisper(whisperPlayerID.playerId, message);
                            break;

                        case ChatType.Lobby:
                            ChatController.Instance.LobbyChat.SendMessage(message);
                            break;
                    }
                }

                input.text = string.Empty;
            }
        }

        /// <summary>
        /// Clicking an entry switches the send mode to that entry's channel; System and Lobby
        /// entries do nothing.
        /// </summary>
        void OnEntryClicked(ChatUIEntry entry)
        {
            switch (entry.ChatType)
            {
                case ChatType.GameChat:
                    BeginGameChat();
                    break;
                    
                case ChatType.GuildChat:
                    BeginGuildChat();
                    break;
                    
                case ChatType.WhisperChat:
                    CheckOtherPlayerOnlineAndStartWhisperChat(entry);
                    break;
            }
        }

        /// <summary>
        /// Looks up the clicked sender by display name. BeginWhisperChat runs in the callback with
        /// the returned pair, whose online flag it checks.
        /// </summary>
        void CheckOtherPlayerOnlineAndStartWhisperChat(ChatUIEntry entry)
        {
            var chatController = MonoBehaviourSingleton<ChatController>.Instance;
            var chatEntry = entry.ChatEntry;

            chatController.FindPlayerName(chatEntry.idNamePair.displayName, pair => BeginWhisperChat(pair));
        }

        /// <summary>
        /// Wraps the message as a System entry labeled with the localized system filter name.
        /// </summary>
        public void AddSystemEntry(string message, bool dontFadeInOnStart = false, bool showMessageIndicator = true)
        {
            var typeName = new lString("chat_filter_system");
            var entry = new ChatEntry(typeName, message);

            AddEntry(entry, ChatType.System, string.Empty, dontFadeInOnStart, showMessageIndicator);
        }

        /// <summary>
        /// Every visible line is created here. The prefab is cloned, its type, width and color are
        /// set, clicks are routed to OnEntryClicked, and it is parented under the content
        /// container. UpdateList runs afterwards, so an entry of a filtered-out type is hidden at
        /// once; for example, a Game message that arrives while the game toggle is off stays in the
        /// list but inactive. The entry is returned so callers can adjust its fading.
        /// </summary>
        protected virtual ChatUIEntry AddEntry(ChatEntry entry, ChatType chatType, string toPlayer = "", bool dontFadeInOnStart = false, bool showMessageIndicator = true)
        {
            ChatUIEntry chatEntry = Instantiate<ChatUIEntry>(entryPrefab);
            chatEntry.DontFadeInOnStart = dontFadeInOnStart;
            chatEntry.gameObject.SetActive(true);
            chatEntry.ChatType = chatType;
            chatEntry.PanelSize = contentSizeDeterminer.rect.width;
            chatEntry.UpdateEntry(entry, GetColorForChatType(chatType), toPlayer);
            chatEntry.ButtonClickedEvent += OnEntryClicked;
            // SetParent keeps the world transform by default, which can change the local scale;
            // the next line resets it.
            chatEntry.transform.SetParent(contentContainer);
            chatEntry.transform.localScale = Vector3.one; // Reset scale parent changes projected..
            chatEntries.Add(chatEntry);

            UpdateList();
            UpdateHeader();

            if (showMessageIndicator)
            {
                ActivateMessageIndicator(true);
            }

            return chatEntry;
        }

        private ChatUIEntry AddEntry(ChatEntry entry, ChatType chatType, bool showMessageIndicator)
        {
            return AddEntry(entry, chatType, string.Empty, false, showMessageIndicator);
        }

        void ActivateMessageIndicator(bool activate)
        {
            // The indicators only turn on while the panel is not visible. A request to activate
            // them while the panel is visible turns them off instead.
            foreach (var newMessageIndicator in newMessageIndicators)
            {
                var isActive = activate && !IsChatPanelVisible();
                newMessageIndicator.SetActive(isActive);
            }
        }

        /// <summary>
        /// Uses activeSelf, so the panel still counts as visible when only a parent is inactive.
        /// </summary>
        bool IsChatPanelVisible()
        {
            if (objectForMessageIndicatorDisplayCheck_Optional == null)
            {
                return gameObject.activeSelf;
            }

            return objectForMessageIndicatorDisplayCheck_Optional.activeSelf;
        }

        /// <summary>
        /// Lobby, None and any other type fall back to white.
        /// </summary>
        Color GetColorForChatType(ChatType chatType)
        {
            switch (chatType)
            {
                case ChatType.GameChat:
                    return GameChatColor;
                    
                case ChatType.GuildChat:
                    return GuildChatColor;
                    
                case ChatType.WhisperChat:
                    return WhisperChatColor;
                    
                case ChatType.System:
                    return SystemChatColor;

                default:
                    return Color.white;
            }
        }
        
        /// <summary>
        /// Builds an opening rich-text color tag from chatMode. For modes without a color the hex
        /// part is empty, but UpdateHeader appends the tag only for the three colored modes.
        /// </summary>
        string GetRichTextColor(ChatType chatType)
        {
            string color = string.Empty;

            switch (chatMode)
            {
                case ChatType.GameChat:
                    color = Utilities.ColorToHex(GameChatColor);
                    break;

                case ChatType.GuildChat:
                    color = Utilities.ColorToHex(GuildChatColor);
                    break;

                case ChatType.WhisperChat:
                    color = Utilities.ColorToHex(WhisperChatColor);
                    break;
            }

            return "<color=#" + color + ">";
        }

        void OnTouchKeyboardInputFinished(string message, bool success)
        {
            // A cancelled touch keyboard entry is dropped without being sent.
            if (success)
            {
                SubmitMessage(message);
            }
        }

        void CheckMessageEnteredForDesktop(string message)
        {
            if (Input.GetButtonDown("Submit"))
            {
                SubmitMessage(message);
            }
        }
    }
}
