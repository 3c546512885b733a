/*
 * Maps this script message to a typed wrapper. Create is registered in GSMessage.handlers, and
 * NotifyListeners forwards instances to the static Listener if it is set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_GAME_PAUSED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_PAUSED> Listener;

		public ScriptMessage_GAME_PAUSED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_PAUSED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_PAUSED",Create);
		}
		
		static ScriptMessage_GAME_PAUSED Create(GSData data) {
			ScriptMessage_GAME_PAUSED message = new ScriptMessage_GAME_PAUSED(data);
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
