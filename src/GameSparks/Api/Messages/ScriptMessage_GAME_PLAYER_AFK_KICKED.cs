/*
 * Maps this script message to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners forwards each instance to the static Listener.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_GAME_PLAYER_AFK_KICKED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_PLAYER_AFK_KICKED> Listener;

		public ScriptMessage_GAME_PLAYER_AFK_KICKED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_PLAYER_AFK_KICKED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_PLAYER_AFK_KICKED",Create);
		}
		
		static ScriptMessage_GAME_PLAYER_AFK_KICKED Create(GSData data) {
			ScriptMessage_GAME_PLAYER_AFK_KICKED message = new ScriptMessage_GAME_PLAYER_AFK_KICKED(data);
			return message;
		}

		public override void NotifyListeners()
		{
			// Only one delegate field exists, so every subscriber sees the same instance.
			if (Listener != null)
			{
				Listener( this );
			}	
		}
	}
}
