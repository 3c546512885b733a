/*
 * Chat channel for system notices: it reports team type "SYSTEM", and sending does nothing.
 */
using Common.Net;
using UnityEngine;

namespace Common.Screens.Chat
{
    public class ChatSystem : ChatBase
    {
        public override string TeamType
        {
            get { return "SYSTEM"; }
        }

        public override void SendMessage(string message)
        {
        }
    }

}
