/*
 * Handles the exact message "/g". It switches to guild chat only when the local player has a
 * guild, yet returns true in both cases.
 */
using System;
using Common.Net;

namespace Common.Screens.Chat
{
    [Serializable]
    public class GuildCommand : ChatCommand
    {
        public override bool Handle(ChatPanel panel, string message)
        {
            if (message == "/g")
            {
                if (CommonNetworking.Instance.LocalPlayer.Guilds.Guild != null)
                {
                    panel.BeginGuildChat();
                }
                return true;
            }
            return false;
        }
    }
}
