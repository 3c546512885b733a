/*
 * Base for chat slash commands; a subclass's Handle returns true when it recognizes the message as
 * its command.
 */
using System;
using Common.Net;
using GameSparks.Core;
using UnityEngine;

namespace Common.Screens.Chat
{
    [Serializable]
    public abstract class ChatCommand
    {
        public abstract bool Handle(ChatPanel panel, string message);
    }
}
