/*
 * Maps this script message to a typed wrapper. The static constructor adds Create to
 * GSMessage.handlers, and NotifyListeners passes each instance to the static Listener if one is
 * set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_GAME_ACTION_PLAYED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_ACTION_PLAYED> Listener;

		/// <summary>
		/// Passes the raw data to the base class unchanged. Field access goes through the base.
		/// </summary>
		public ScriptMessage_GAME_ACTION_PLAYED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_ACTION_PLAYED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_ACTION_PLAYED",Create);
		}
		
		static ScriptMessage_GAME_ACTION_PLAYED Create(GSData data) {
			ScriptMessage_GAME_ACTION_PLAYED message = new ScriptMessage_GAME_ACTION_PLAYED(data);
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
