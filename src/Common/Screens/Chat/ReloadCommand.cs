/*
 * Handles the exact message "/reload". It reloads the scene through MatchConnectingComponent only
 * when that component exists and multiplayer is running, and returns true even when nothing is
 * reloaded.
 */
using System;
using Common.Net;

namespace Common.Screens.Chat
{
    [Serializable]
    public class ReloadCommand : ChatCommand
    {
        public override bool Handle(ChatPanel panel, string message)
        {
            if (message == "/reload")
            {
                if (MatchConnectingComponent.Instance != null && CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
                {
                    MatchConnectingComponent.Instance.ReloadScene();
                }
                return true;
            }
            return false;
        }
    }
}
