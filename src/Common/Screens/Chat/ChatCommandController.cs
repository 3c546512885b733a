using System.Collections.Generic;
using UnityEngine;

namespace Common.Screens.Chat
{
    /// <summary>
    /// Checks if a chat message is a chat command.
    /// </summary>
    public class ChatCommandController : MonoBehaviour
    {
        [SerializeField]
        private List<ChatCommand> shortcuts = new List<ChatCommand>();

        /// <summary>
        /// Built-in commands are appended after any set in the inspector.
        /// </summary>
        public void Awake()
        {
            shortcuts.Add(new GuildCommand());
            shortcuts.Add(new GameCommand());
            shortcuts.Add(new WhisperCommand());
            shortcuts.Add(new ReloadCommand());
        }

        /// <summary>
        /// Handles the message as a potential command.
        /// </summary>
        /// <returns><c>true</c>, if message was sent as a command, <c>false</c> otherwise.</returns>
        /// <param name="panel">Panel.</param>
        /// <param name="message">Message.</param>
        public bool HandleMessage(ChatPanel panel, string message)
        {
            // Commands are tried in list order, and the first one that handles the message wins.
            for (int i = 0; i < shortcuts.Count; i++)
            {
                if (shortcuts[i].Handle(panel, message))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
