/*
 * Turns one kind of server script message into a typed object and hands it to a single static
 * callback. The static constructor registers Create in the shared GSMessage.handlers table under
 * this message's key. When a matching message arrives, the dispatcher builds an instance through
 * Create and calls NotifyListeners, which passes it to Listener if one is set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED : ScriptMessage
	{
		/// <summary>
		/// Holds one static delegate for all instances. Assigning with = replaces any earlier
		/// subscriber, while += chains several.
		/// </summary>
		public static Action<ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED> Listener;

		public ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED(GSData data) : base(data){
		}

		static ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED()
		{
			GSMessage.handlers.Add(".ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED",Create);
		}
		
		static ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED Create(GSData data) {
			ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED message = new ScriptMessage_ACCOUNT_PLAYCATAN_BONUS_UNLOCKED(data);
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
