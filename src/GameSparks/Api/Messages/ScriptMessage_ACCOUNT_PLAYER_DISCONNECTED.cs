/*
 * Maps this script message key to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners hands each instance to Listener if it is set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED : ScriptMessage
	{
		public static Action<ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED> Listener;

		public ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED(GSData data) : base(data){
		}

		/// <summary>
		/// A static constructor runs once, before the first use of this class. Until code touches
		/// the type, for example by setting Listener, its handler is not in the table.
		/// </summary>
		static ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED",Create);
		}
		
		static ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED Create(GSData data) {
			ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED message = new ScriptMessage_ACCOUNT_PLAYER_DISCONNECTED(data);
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
