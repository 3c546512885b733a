// Replacement for the GameSparks SDK (stubs/GameSparks): the base of the messages that the service pushes.
// The game's script messages register their factories in handlers under ".ScriptMessage_" + extCode.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
    public abstract class GSMessage : GSTypedResponse
    {
        public static readonly Dictionary<string, Func<GSData, GSMessage>> handlers = new Dictionary<string, Func<GSData, GSMessage>>();

        internal GSMessage(GSData data) : base(data) { }

        public abstract void NotifyListeners();
    }
}
