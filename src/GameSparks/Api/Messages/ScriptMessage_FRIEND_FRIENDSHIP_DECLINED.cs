/*
 * Maps this script message to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners passes each instance to the static Listener when one is
 * set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_FRIEND_FRIENDSHIP_DECLINED : ScriptMessage
	{
		public static Action<ScriptMessage_FRIEND_FRIENDSHIP_DECLINED> Listener;

		public ScriptMessage_FRIEND_FRIENDSHIP_DECLINED(GSData data) : base(data){
		}

		static ScriptMessage_FRIEND_FRIENDSHIP_DECLINED()
		{
			GSMessage.handlers.Add(".ScriptMessage_FRIEND_FRIENDSHIP_DECLINED",Create);
		}
		
		static ScriptMessage_FRIEND_FRIENDSHIP_DECLINED Create(GSData data) {
			ScriptMessage_FRIEND_FRIENDSHIP_DECLINED message = new ScriptMessage_FRIEND_FRIENDSHIP_DECLINED(data);
			return message;
		}

		public override void NotifyListeners()
		{
			// With no subscriber, the message is dropped and nothing happens.
			if (Listener != null)
			{
				Listener( this );
			}	
		}
	}
}
