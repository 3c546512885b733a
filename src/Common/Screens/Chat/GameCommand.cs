/*
 * Handles the exact message "/r" by switching the panel to game chat, and returns false for any
 * other text.
 */
using System;

namespace Common.Screens.Chat
{
    [Serializable]
    public class GameCommand : ChatCommand
    {
        public override bool Handle(ChatPanel panel, string message)
        {
            if (message == "/r")
            {
                panel.BeginGameChat();
                return true;
            }
            return false;
        }
    }
}
