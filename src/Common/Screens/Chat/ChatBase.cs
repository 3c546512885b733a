/*
 * Collects chat messages for one team type in a rolling history of the newest fifty and raises
 * OnNewChatMessage for each accepted message. Construction subscribes to the GameSparks
 * team-message event. ShutDown removes that subscription and drops all subscribers, so an instance
 * keeps receiving until it is shut down. Subclasses supply the team type and sending, and may
 * override how the listener is attached.
 */
using Common.Net;
using System;
using System.Collections.Generic;

namespace Common.Screens.Chat
{
    public abstract class ChatBase
    {
        public abstract string TeamType { get; }

        private const int MAX_ENTRIES = 50;
        private LinkedList<ChatEntry> chatEntries = new LinkedList<ChatEntry>();

        public event Action<ChatEntry> OnNewChatMessage;

        /// <summary>
        /// This calls a virtual method, so a subclass override runs before that subclass's own
        /// constructor body. CommonNetworking.Instance must already exist.
        /// </summary>
        public ChatBase()
        {
            AddGameSparksListener();
        }

        public void ShutDown()
        {
            RemoveGameSparksListener();
            OnNewChatMessage = null;
        }

        protected virtual void AddGameSparksListener()
        {
            CommonNetworking.Instance.GameSparksListener.TeamMessageReceived += OnMessageReceived;
        }

        protected virtual void RemoveGameSparksListener()
        {
            CommonNetworking.Instance.GameSparksListener.TeamMessageReceived -= OnMessageReceived;
        }

        public void OnMessageReceived(ChatMessage message)
        {
            if (message.teamType == TeamType)
            {
                // Messages from muted or blocked senders are dropped before storage. The mute
                // check applies only when the mute controller exists.
                if((IngameMenu.ViewControllers.MutePlayersController.Instance != null && IngameMenu.ViewControllers.MutePlayersController.Instance.IsMuted(message.fromId))
                    || CommonNetworking.Instance.LocalPlayer.Blacklist.IsBlocked(message.fromId))
                {
                    return;
                }

                ChatEntry entry = InsertChatMessage(message);

                // For PLAYER_CHAT, no event fires when the local player's details are missing or
                // have an empty id, or when the sender is the local player; the entry is stored
                // either way. Every other team type always raises the event.
                if (message.teamType == "PLAYER_CHAT")
                {
                    PlayerDetails playerDetails = CommonNetworking.Instance.LocalPlayer.Details;
                    if (playerDetails != null && playerDetails.Id.Length > 0 && playerDetails.Id != entry.idNamePair.playerId)
                    {
                        if (OnNewChatMessage != null)
                        {
                            OnNewChatMessage(entry);
                        }
                    }
                }
                else
                {
                    if (OnNewChatMessage != null)
                    {
                        OnNewChatMessage(entry);
                    }
                }
            }
        }

        protected ChatEntry InsertChatMessage(ChatMessage message)
        {
            ChatEntry entry = new ChatEntry(message);
            // Caps the history at 50 entries. When a new message arrives at 50, the oldest is
            // removed first, so the count stays at 50.
            if (chatEntries.Count >= MAX_ENTRIES)
            {
                chatEntries.RemoveFirst();
            }

            chatEntries.AddLast(entry);

            return entry;
        }

        public abstract void SendMessage(string message);
    }
}
