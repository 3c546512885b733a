/*
 * Maps this script message to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners passes each instance to the static Listener.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_GAME_MULTIPLAYER_RESULT : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_MULTIPLAYER_RESULT> Listener;

		public ScriptMessage_GAME_MULTIPLAYER_RESULT(GSData data) : base(data){
		}

		static ScriptMessage_GAME_MULTIPLAYER_RESULT()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_MULTIPLAYER_RESULT",Create);
		}
		
		static ScriptMessage_GAME_MULTIPLAYER_RESULT Create(GSData data) {
			// Builds a new wrapper around the received data for each message.
			ScriptMessage_GAME_MULTIPLAYER_RESULT message = new ScriptMessage_GAME_MULTIPLAYER_RESULT(data);
			return message;
		}

		public override void NotifyListeners()
		{
			if (Listener != null)
			{
				Listener( this );
			}	
		}
	}
}
