/*
 * Maps this script message to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners passes each instance to the static Listener if it is
 * set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED : ScriptMessage
	{
		public static Action<ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED> Listener;

		public ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED(GSData data) : base(data){
		}

		static ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED()
		{
			// The key is a fixed string that the lookup must match. Renaming the class does not
			// change it.
			GSMessage.handlers.Add(".ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED",Create);
		}
		
		static ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED Create(GSData data) {
			ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED message = new ScriptMessage_FRIEND_FRIENDSHIP_REQUESTED(data);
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
