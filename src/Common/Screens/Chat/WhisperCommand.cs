/*
 * Handles "/w name" by taking everything after the first three characters as the target name. It
 * asks ChatController to find that player, and the callback starts a whisper on the panel.
 */
using System;
using Common.Unity.Utilities;

namespace Common.Screens.Chat
{
    [Serializable]
    public class WhisperCommand : ChatCommand
    {
        /// <summary>
        /// Kept because the lookup result arrives in a callback. A second command before that
        /// callback replaces it.
        /// </summary>
        private ChatPanel chat;

        public override bool Handle(ChatPanel panel, string message)
        {
            // "/w " alone (length 3) is not handled, so it returns false.
            if (message.StartsWith("/w ") && message.Length > 3)
            {
                string inputSring = new string(message.ToCharArray());
                string targetName = inputSring.Remove(0, 3);

                chat = panel;

                MonoBehaviourSingleton<ChatController>.Instance.FindPlayerName(targetName, HandleWhisperChatFriendSearch);

                return true;
            }

            return false;
        }

        private void HandleWhisperChatFriendSearch(PlayerIDNamePair pair)
        {
            // An empty playerId starts no whisper.
            if (pair.playerId.Length > 0)
            {
                chat.BeginWhisperChat(pair);
            }
        }
    }
}
