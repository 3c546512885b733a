/*
 * Maps this script message key to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners passes each instance to the static Listener when one is
 * assigned.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED> Listener;

		public ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED()
		{
			// This registration happens only once the class is first touched, because static
			// constructors run lazily.
			GSMessage.handlers.Add(".ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED",Create);
		}
		
		static ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED Create(GSData data) {
			ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED message = new ScriptMessage_GAME_CUSTOM_MATCH_REAL_TIME_CREATED(data);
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
