/*
 * Wraps this script message type in a typed object and delivers it to one static Listener. The
 * static constructor puts Create into GSMessage.handlers, and NotifyListeners forwards each built
 * instance to Listener when it is set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_ACCOUNT_PLAYER_CONNECTED : ScriptMessage
	{
		/// <summary>
		/// Assigning with = drops any earlier subscriber; use += to keep several.
		/// </summary>
		public static Action<ScriptMessage_ACCOUNT_PLAYER_CONNECTED> Listener;

		public ScriptMessage_ACCOUNT_PLAYER_CONNECTED(GSData data) : base(data){
		}

		static ScriptMessage_ACCOUNT_PLAYER_CONNECTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_ACCOUNT_PLAYER_CONNECTED",Create);
		}
		
		static ScriptMessage_ACCOUNT_PLAYER_CONNECTED Create(GSData data) {
			ScriptMessage_ACCOUNT_PLAYER_CONNECTED message = new ScriptMessage_ACCOUNT_PLAYER_CONNECTED(data);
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
