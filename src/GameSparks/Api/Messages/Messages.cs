/*
 * Wraps each named server script message in its own class so that a client can subscribe to one
 * message kind at a time. Each class's static constructor adds its Create factory to
 * GSMessage.handlers under a key made of a dot followed by the class name. Code that finds that
 * key can call Create with the incoming GSData to get an instance. That instance's NotifyListeners
 * then passes it to the class's static Listener delegate. C# runs a static constructor only on
 * first use of the type, so a key is missing from the table until something touches its class.
 * Assigning Listener counts as such a use.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {

	/// <summary>
	/// Handler for the GAME_PLAYER_VOTED script message. Every class below repeats this exact
	/// pattern and changes only the name.
	/// </summary>
	public class ScriptMessage_GAME_PLAYER_VOTED : ScriptMessage
	{
		/// <summary>
		/// The field is static, so one delegate serves every instance of this type. Assigning with
		/// = replaces any earlier subscriber, while += chains several subscribers into a multicast
		/// delegate.
		/// </summary>
		public static Action<ScriptMessage_GAME_PLAYER_VOTED> Listener;

		/// <summary>
		/// Hands the raw GSData straight to ScriptMessage; the class adds no fields of its own.
		/// </summary>
		public ScriptMessage_GAME_PLAYER_VOTED(GSData data) : base(data){
		}

		/// <summary>
		/// Runs once, before the first instance is built or any static member such as Listener is
		/// read or written. Subscribing is therefore enough to trigger the registration below.
		/// </summary>
		static ScriptMessage_GAME_PLAYER_VOTED()
		{
			// The key is a dot plus the exact class name. A lookup finds this factory only if it
			// uses the same string, character for character.
			GSMessage.handlers.Add(".ScriptMessage_GAME_PLAYER_VOTED",Create);
		}
		
		/// <summary>
		/// Private factory whose shape lets it be stored in the handler table. It only wraps the
		/// data and returns the new object.
		/// </summary>
		static ScriptMessage_GAME_PLAYER_VOTED Create(GSData data) {
			ScriptMessage_GAME_PLAYER_VOTED message = new ScriptMessage_GAME_PLAYER_VOTED(data);
			return message;
		}

		/// <summary>
		/// Does nothing when there is no subscriber. Chained subscribers run synchronously, in the
		/// order they were added, and an exception from one stops the ones after it.
		/// </summary>
		public override void NotifyListeners()
		{
			if (Listener != null)
			{
				// The argument is this instance typed as the subclass, so a listener reaches it
				// without a cast.
				Listener( this );
			}	
		}
	}

	/// <summary>
	/// Handler for GAME_PLAYER_WAS_KICKED. Its Listener is separate from the one on the voted
	/// message, so each message kind needs its own subscription.
	/// </summary>
	public class ScriptMessage_GAME_PLAYER_WAS_KICKED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_PLAYER_WAS_KICKED> Listener;

		public ScriptMessage_GAME_PLAYER_WAS_KICKED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_PLAYER_WAS_KICKED()
		{
			// Every class here registers under a different key, so each key leads to exactly one
			// factory.
			GSMessage.handlers.Add(".ScriptMessage_GAME_PLAYER_WAS_KICKED",Create);
		}
		
		static ScriptMessage_GAME_PLAYER_WAS_KICKED Create(GSData data) {
			ScriptMessage_GAME_PLAYER_WAS_KICKED message = new ScriptMessage_GAME_PLAYER_WAS_KICKED(data);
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

	/// <summary>
	/// Handler for GAME_SCENE_LOADED. It keeps no state beyond the shared Listener and the data
	/// held by ScriptMessage.
	/// </summary>
	public class ScriptMessage_GAME_SCENE_LOADED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_SCENE_LOADED> Listener;

		public ScriptMessage_GAME_SCENE_LOADED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_SCENE_LOADED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_SCENE_LOADED",Create);
		}
		
		static ScriptMessage_GAME_SCENE_LOADED Create(GSData data) {
			ScriptMessage_GAME_SCENE_LOADED message = new ScriptMessage_GAME_SCENE_LOADED(data);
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

	/// <summary>
	/// Handler for GAME_START_GAMELOGIC, built the same way as the classes above.
	/// </summary>
	public class ScriptMessage_GAME_START_GAMELOGIC : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_START_GAMELOGIC> Listener;

		public ScriptMessage_GAME_START_GAMELOGIC(GSData data) : base(data){
		}

		static ScriptMessage_GAME_START_GAMELOGIC()
		{
			// Until some code touches this type, this line has not run and the table has no entry
			// for this key.
			GSMessage.handlers.Add(".ScriptMessage_GAME_START_GAMELOGIC",Create);
		}
		
		static ScriptMessage_GAME_START_GAMELOGIC Create(GSData data) {
			ScriptMessage_GAME_START_GAMELOGIC message = new ScriptMessage_GAME_START_GAMELOGIC(data);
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

	/// <summary>
	/// Handler for GAME_STATE_REQUESTED. Setting Listener back to null turns delivery off, because
	/// NotifyListeners then skips the call.
	/// </summary>
	public class ScriptMessage_GAME_STATE_REQUESTED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_STATE_REQUESTED> Listener;

		public ScriptMessage_GAME_STATE_REQUESTED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_STATE_REQUESTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_STATE_REQUESTED",Create);
		}
		
		/// <summary>
		/// Each call builds a new object, so two deliveries of the same data produce two distinct
		/// instances.
		/// </summary>
		static ScriptMessage_GAME_STATE_REQUESTED Create(GSData data) {
			ScriptMessage_GAME_STATE_REQUESTED message = new ScriptMessage_GAME_STATE_REQUESTED(data);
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

	/// <summary>
	/// Handler for GAME_TRADE_PREFS_CHANGED. The message content stays in the GSData kept by
	/// ScriptMessage and is not parsed here.
	/// </summary>
	public class ScriptMessage_GAME_TRADE_PREFS_CHANGED : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_TRADE_PREFS_CHANGED> Listener;

		public ScriptMessage_GAME_TRADE_PREFS_CHANGED(GSData data) : base(data){
		}

		static ScriptMessage_GAME_TRADE_PREFS_CHANGED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_TRADE_PREFS_CHANGED",Create);
		}
		
		static ScriptMessage_GAME_TRADE_PREFS_CHANGED Create(GSData data) {
			ScriptMessage_GAME_TRADE_PREFS_CHANGED message = new ScriptMessage_GAME_TRADE_PREFS_CHANGED(data);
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

	/// <summary>
	/// Handler for GAME_WON_BY_SERVER. Listener is typed to this class, so a delegate written for
	/// another message type cannot be assigned to it.
	/// </summary>
	public class ScriptMessage_GAME_WON_BY_SERVER : ScriptMessage
	{
		public static Action<ScriptMessage_GAME_WON_BY_SERVER> Listener;

		public ScriptMessage_GAME_WON_BY_SERVER(GSData data) : base(data){
		}

		static ScriptMessage_GAME_WON_BY_SERVER()
		{
			GSMessage.handlers.Add(".ScriptMessage_GAME_WON_BY_SERVER",Create);
		}
		
		static ScriptMessage_GAME_WON_BY_SERVER Create(GSData data) {
			ScriptMessage_GAME_WON_BY_SERVER message = new ScriptMessage_GAME_WON_BY_SERVER(data);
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

	/// <summary>
	/// Handler for GUILD_CLOSED, the first of the guild message classes that follow.
	/// </summary>
	public class ScriptMessage_GUILD_CLOSED : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_CLOSED> Listener;

		public ScriptMessage_GUILD_CLOSED(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_CLOSED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_CLOSED",Create);
		}
		
		static ScriptMessage_GUILD_CLOSED Create(GSData data) {
			ScriptMessage_GUILD_CLOSED message = new ScriptMessage_GUILD_CLOSED(data);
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

	/// <summary>
	/// Handler for GUILD_GMOTD_UPDATE. Like the others, it adds nothing on top of the wrapped data.
	/// </summary>
	public class ScriptMessage_GUILD_GMOTD_UPDATE : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_GMOTD_UPDATE> Listener;

		public ScriptMessage_GUILD_GMOTD_UPDATE(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_GMOTD_UPDATE()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_GMOTD_UPDATE",Create);
		}
		
		static ScriptMessage_GUILD_GMOTD_UPDATE Create(GSData data) {
			ScriptMessage_GUILD_GMOTD_UPDATE message = new ScriptMessage_GUILD_GMOTD_UPDATE(data);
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

	/// <summary>
	/// Handler for GUILD_GOT_KICKED, registered under its own key.
	/// </summary>
	public class ScriptMessage_GUILD_GOT_KICKED : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_GOT_KICKED> Listener;

		public ScriptMessage_GUILD_GOT_KICKED(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_GOT_KICKED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_GOT_KICKED",Create);
		}
		
		static ScriptMessage_GUILD_GOT_KICKED Create(GSData data) {
			ScriptMessage_GUILD_GOT_KICKED message = new ScriptMessage_GUILD_GOT_KICKED(data);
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

	/// <summary>
	/// Handler for GUILD_NEW_REQUEST.
	/// </summary>
	public class ScriptMessage_GUILD_NEW_REQUEST : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_NEW_REQUEST> Listener;

		public ScriptMessage_GUILD_NEW_REQUEST(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_NEW_REQUEST()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_NEW_REQUEST",Create);
		}
		
		static ScriptMessage_GUILD_NEW_REQUEST Create(GSData data) {
			ScriptMessage_GUILD_NEW_REQUEST message = new ScriptMessage_GUILD_NEW_REQUEST(data);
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

	/// <summary>
	/// Handler for GUILD_REMOVED_PLAYER, which is a different key from GUILD_GOT_KICKED.
	/// </summary>
	public class ScriptMessage_GUILD_REMOVED_PLAYER : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_REMOVED_PLAYER> Listener;

		public ScriptMessage_GUILD_REMOVED_PLAYER(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_REMOVED_PLAYER()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_REMOVED_PLAYER",Create);
		}
		
		static ScriptMessage_GUILD_REMOVED_PLAYER Create(GSData data) {
			ScriptMessage_GUILD_REMOVED_PLAYER message = new ScriptMessage_GUILD_REMOVED_PLAYER(data);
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

	/// <summary>
	/// Handler for GUILD_REQUEST_ACCEPTED.
	/// </summary>
	public class ScriptMessage_GUILD_REQUEST_ACCEPTED : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_REQUEST_ACCEPTED> Listener;

		public ScriptMessage_GUILD_REQUEST_ACCEPTED(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_REQUEST_ACCEPTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_REQUEST_ACCEPTED",Create);
		}
		
		static ScriptMessage_GUILD_REQUEST_ACCEPTED Create(GSData data) {
			ScriptMessage_GUILD_REQUEST_ACCEPTED message = new ScriptMessage_GUILD_REQUEST_ACCEPTED(data);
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

	/// <summary>
	/// Handler for GUILD_REQUEST_NOT_ACCEPTED. It has a separate class and key from the accepted
	/// case, so a client must subscribe to both to see either outcome.
	/// </summary>
	public class ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED : ScriptMessage
	{
		public static Action<ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED> Listener;

		public ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED(GSData data) : base(data){
		}

		static ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED()
		{
			GSMessage.handlers.Add(".ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED",Create);
		}
		
		static ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED Create(GSData data) {
			ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED message = new ScriptMessage_GUILD_REQUEST_NOT_ACCEPTED(data);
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

	/// <summary>
	/// Handler for LEVEL_PROGRESS.
	/// </summary>
	public class ScriptMessage_LEVEL_PROGRESS : ScriptMessage
	{
		public static Action<ScriptMessage_LEVEL_PROGRESS> Listener;

		public ScriptMessage_LEVEL_PROGRESS(GSData data) : base(data){
		}

		static ScriptMessage_LEVEL_PROGRESS()
		{
			GSMessage.handlers.Add(".ScriptMessage_LEVEL_PROGRESS",Create);
		}
		
		static ScriptMessage_LEVEL_PROGRESS Create(GSData data) {
			ScriptMessage_LEVEL_PROGRESS message = new ScriptMessage_LEVEL_PROGRESS(data);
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

	/// <summary>
	/// Handler for LOBBY_GOT_KICKED. It is distinct from GUILD_GOT_KICKED and
	/// GAME_PLAYER_WAS_KICKED, and each of those has its own key and Listener.
	/// </summary>
	public class ScriptMessage_LOBBY_GOT_KICKED : ScriptMessage
	{
		public static Action<ScriptMessage_LOBBY_GOT_KICKED> Listener;

		public ScriptMessage_LOBBY_GOT_KICKED(GSData data) : base(data){
		}

		static ScriptMessage_LOBBY_GOT_KICKED()
		{
			GSMessage.handlers.Add(".ScriptMessage_LOBBY_GOT_KICKED",Create);
		}
		
		static ScriptMessage_LOBBY_GOT_KICKED Create(GSData data) {
			ScriptMessage_LOBBY_GOT_KICKED message = new ScriptMessage_LOBBY_GOT_KICKED(data);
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

	/// <summary>
	/// Handler for LOBBY_INVITE.
	/// </summary>
	public class ScriptMessage_LOBBY_INVITE : ScriptMessage
	{
		public static Action<ScriptMessage_LOBBY_INVITE> Listener;

		public ScriptMessage_LOBBY_INVITE(GSData data) : base(data){
		}

		static ScriptMessage_LOBBY_INVITE()
		{
			GSMessage.handlers.Add(".ScriptMessage_LOBBY_INVITE",Create);
		}
		
		static ScriptMessage_LOBBY_INVITE Create(GSData data) {
			ScriptMessage_LOBBY_INVITE message = new ScriptMessage_LOBBY_INVITE(data);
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

	/// <summary>
	/// Handler for LOBBY_START_GAME.
	/// </summary>
	public class ScriptMessage_LOBBY_START_GAME : ScriptMessage
	{
		public static Action<ScriptMessage_LOBBY_START_GAME> Listener;

		public ScriptMessage_LOBBY_START_GAME(GSData data) : base(data){
		}

		static ScriptMessage_LOBBY_START_GAME()
		{
			GSMessage.handlers.Add(".ScriptMessage_LOBBY_START_GAME",Create);
		}
		
		static ScriptMessage_LOBBY_START_GAME Create(GSData data) {
			ScriptMessage_LOBBY_START_GAME message = new ScriptMessage_LOBBY_START_GAME(data);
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

	/// <summary>
	/// Handler for LOBBY_UPDATE_GAMEINFO.
	/// </summary>
	public class ScriptMessage_LOBBY_UPDATE_GAMEINFO : ScriptMessage
	{
		public static Action<ScriptMessage_LOBBY_UPDATE_GAMEINFO> Listener;

		public ScriptMessage_LOBBY_UPDATE_GAMEINFO(GSData data) : base(data){
		}

		static ScriptMessage_LOBBY_UPDATE_GAMEINFO()
		{
			GSMessage.handlers.Add(".ScriptMessage_LOBBY_UPDATE_GAMEINFO",Create);
		}
		
		static ScriptMessage_LOBBY_UPDATE_GAMEINFO Create(GSData data) {
			ScriptMessage_LOBBY_UPDATE_GAMEINFO message = new ScriptMessage_LOBBY_UPDATE_GAMEINFO(data);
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

	/// <summary>
	/// Handler for LOBBY_UPDATE_PLAYERS.
	/// </summary>
	public class ScriptMessage_LOBBY_UPDATE_PLAYERS : ScriptMessage
	{
		public static Action<ScriptMessage_LOBBY_UPDATE_PLAYERS> Listener;

		public ScriptMessage_LOBBY_UPDATE_PLAYERS(GSData data) : base(data){
		}

		static ScriptMessage_LOBBY_UPDATE_PLAYERS()
		{
			GSMessage.handlers.Add(".ScriptMessage_LOBBY_UPDATE_PLAYERS",Create);
		}
		
		static ScriptMessage_LOBBY_UPDATE_PLAYERS Create(GSData data) {
			ScriptMessage_LOBBY_UPDATE_PLAYERS message = new ScriptMessage_LOBBY_UPDATE_PLAYERS(data);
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

	/// <summary>
	/// Handler for SYS_MAINTENANCE. To add another message kind, copy one block and change every
	/// occurrence of the name, keeping the key equal to a dot plus the new class name.
	/// </summary>
	public class ScriptMessage_SYS_MAINTENANCE : ScriptMessage
	{
		public static Action<ScriptMessage_SYS_MAINTENANCE> Listener;

		public ScriptMessage_SYS_MAINTENANCE(GSData data) : base(data){
		}

		static ScriptMessage_SYS_MAINTENANCE()
		{
			GSMessage.handlers.Add(".ScriptMessage_SYS_MAINTENANCE",Create);
		}
		
		static ScriptMessage_SYS_MAINTENANCE Create(GSData data) {
			ScriptMessage_SYS_MAINTENANCE message = new ScriptMessage_SYS_MAINTENANCE(data);
			return message;
		}

		public override void NotifyListeners()
		{
			if (Listener != null)
			{
				// Listener is invoked on the caller's thread, and the call returns only after
				// every chained subscriber has finished.
				Listener( this );
			}	
		}
	}

}
