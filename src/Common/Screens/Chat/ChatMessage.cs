/*
 * Converts the two GameSparks chat message kinds, team and challenge, into one struct with the
 * same four fields for the chat channels.
 */
using GameSparks.Api.Messages;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using GameSparks.Api.Responses;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public struct ChatMessage
    {
        public string teamType;
        public string fromId;
        public string displayName;
        public string message;

        public ChatMessage(TeamChatMessage chatMessage)
        {
            this.teamType = chatMessage.TeamType;
            this.fromId = chatMessage.FromId;
            this.displayName = chatMessage.Who;
            this.message = chatMessage.Message;
        }

        /// <summary>
        /// Challenge messages carry no team type or sender id, so the team type is fixed to the
        /// game chat's value and the id is looked up by display name. The id is left empty when no
        /// known player has that name.
        /// </summary>
        public ChatMessage(ChallengeChatMessage chatMessage)
        {
            this.teamType = "GAMECHAT";
            this.displayName = chatMessage.Who;
            this.message = chatMessage.Message;

            // find the ID
            PlayerDetails player = PlayerCollection.Instance.GetPlayerDetailsByName(displayName);
            this.fromId = player != null ? player.Id : string.Empty;
        }
    }
}
