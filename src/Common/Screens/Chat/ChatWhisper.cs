/*
 * A whisper chat channel tied to one target player. Outgoing text goes to that player through
 * GameSparksSender, and incoming messages arrive through the shared TeamMessageReceived event.
 */
namespace Common.Screens.Chat
{
	public class ChatWhisper : ChatBase
	{
		public const string TEAMTYPE = "PLAYER_CHAT";

		public override string TeamType
		{
			get { return TEAMTYPE; }
		}

		private string playerId;

		public ChatWhisper(string playerId)
		{
			this.playerId = playerId;
		}

		/// <summary>
		/// The flag is static, so it is shared by every ChatWhisper: once any instance has
		/// subscribed, the others skip subscribing until the flag is cleared again.
		/// </summary>
		private static bool listenerRegistered = false;

		protected override void AddGameSparksListener()
		{
			if (!listenerRegistered)
			{
				listenerRegistered = true;
				Net.CommonNetworking.Instance.GameSparksListener.TeamMessageReceived += OnMessageReceived;
			}
		}

		protected override void RemoveGameSparksListener()
		{
			if (listenerRegistered)
			{
				Net.CommonNetworking.Instance.GameSparksListener.TeamMessageReceived -= OnMessageReceived;
				listenerRegistered = false;
			}
		}

		public override void SendMessage(string message)
		{
			Net.CommonNetworking.Instance.GameSparksSender.SendWhisperChatMessage(playerId, message);
		}

		/// <summary>
		/// Feeds a message through the same receive handler as network messages, without any
		/// network traffic.
		/// </summary>
		public void InjectFirstMessage(ChatMessage message)
		{
			OnMessageReceived(message);
		}
	}
}
