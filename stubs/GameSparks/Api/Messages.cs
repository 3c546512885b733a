// Replacement for the GameSparks SDK (stubs/GameSparks): the SDK's standard messages that src/ uses, each with its
// static Listener and registered in GSMessage.handlers under its "@class".
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    public class ScriptMessage : GSMessage
    {
        public static Action<ScriptMessage> Listener;

        static ScriptMessage()
        {
            handlers.Add(".ScriptMessage", data => new ScriptMessage(data));
        }

        public ScriptMessage(GSData data) : base(data) { }

        public GSData Data { get { return response.GetGSData("data"); } }

        public string ExtCode { get { return response.GetString("extCode"); } }

        public override void NotifyListeners()
        {
            if (Listener != null) Listener(this);
        }
    }
}
