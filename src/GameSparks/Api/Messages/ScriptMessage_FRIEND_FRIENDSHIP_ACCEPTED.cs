/*
 * Maps this script message to a typed wrapper. The static constructor registers Create in
 * GSMessage.handlers, and NotifyListeners hands each instance built from incoming data to the
 * static Listener.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	public class ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED : ScriptMessage
	{
		public static Action<ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED> Listener;

		public ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED(GSData data) : base(data){
		}

		static ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED",Create);
		}
		
		/// <summary>
		/// Matches the factory shape that the handler table stores. It builds a new instance for
		/// every incoming message.
		/// </summary>
		static ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED Create(GSData data) {
			ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED message = new ScriptMessage_FRIEND_FRIENDSHIP_ACCEPTED(data);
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
