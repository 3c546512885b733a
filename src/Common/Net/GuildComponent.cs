/*
 * Keeps the local player's guild and pending join request in step with the server and exposes them
 * to the rest of the game. Pushes from the GameSparks listener and replies to sender requests all
 * pass through SetOrUpdateGuild, which replaces or merges the stored Guild and then raises the
 * update events. Owner-only and member-only actions first check local state, and when the check
 * fails they call the callback at once without contacting the server. Handlers are attached in
 * Start and removed in OnDestroy, so CommonNetworking.Instance must be reachable for the
 * component's whole lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Screens;
using Common.Unity.Utilities;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{
	public class GuildComponent : MonoBehaviour
	{
		/// <summary>
		/// Raised on every call to SetOrUpdateGuild, including when the stored guild becomes null.
		/// </summary>
		public event System.Action GuildUpdatedEvent;

		/// <summary>
		/// Raised only when a non-null guild arrives and either none was stored or its Id differs.
		/// For example, null to A fires, A to B fires, A to A does not, and A to null does not.
		/// </summary>
		public event System.Action GuildUpdatedUniqueEvent;

		public Guild Guild {
			get;
			private set;
		}

		/// <summary>
		/// Set when a join request completes, whether or not it succeeded, and when the listener
		/// reports an aspirantship. Nothing in this class clears it.
		/// </summary>
		public string AspirantForGuildId {
			get;
			private set;
		}

		private void Start ()
		{
			CommonNetworking.Instance.LocalPlayer.DetailsChanged += OnPlayerDetailsChanged;
			CommonNetworking.Instance.GameSparksListener.GuildRequestAccepted += OnGuildRequestAccepted;
			CommonNetworking.Instance.GameSparksListener.GuildRequestNotAccepted += OnGuildRequestNotAccepted;
			CommonNetworking.Instance.GameSparksListener.IncomingGuildRequestEvent += SetOrUpdateGuild;
			CommonNetworking.Instance.GameSparksListener.GuildClosedEvent += OnGuildClosed;
			CommonNetworking.Instance.GameSparksListener.GuildMemberRemoved += SetOrUpdateGuild;
			CommonNetworking.Instance.GameSparksListener.GuildMemberKicked += OnPlayerGotKicked;
			CommonNetworking.Instance.GameSparksListener.AspirantshipForGuildIdReceivedEvent += OnAspirantshipForGuildIdReceived;
		}

		private void OnDestroy ()
		{
			CommonNetworking.Instance.LocalPlayer.DetailsChanged -= OnPlayerDetailsChanged;
			CommonNetworking.Instance.GameSparksListener.GuildRequestAccepted -= OnGuildRequestAccepted;
			CommonNetworking.Instance.GameSparksListener.GuildRequestNotAccepted -= OnGuildRequestNotAccepted;
			CommonNetworking.Instance.GameSparksListener.IncomingGuildRequestEvent -= SetOrUpdateGuild;
			CommonNetworking.Instance.GameSparksListener.GuildClosedEvent -= OnGuildClosed;
			CommonNetworking.Instance.GameSparksListener.GuildMemberRemoved -= SetOrUpdateGuild;
			CommonNetworking.Instance.GameSparksListener.GuildMemberKicked -= OnPlayerGotKicked;
			CommonNetworking.Instance.GameSparksListener.AspirantshipForGuildIdReceivedEvent -= OnAspirantshipForGuildIdReceived;
		}
		
		
		/// <summary>
		/// Returns a new empty list when no guild or details are loaded, so callers can iterate
		/// without null checks.
		/// </summary>
		public List<PlayerDetails> GetAspirantsForGuild ()
		{
			if (Guild == null || Guild.Details == null) {
				return new List<PlayerDetails> ();
			}
			return Guild.Details.Aspirants;
		}
		
		public bool IsAspirantForGuild ()
		{
			return !string.IsNullOrEmpty (AspirantForGuildId);
		}
		
		/// <summary>
		/// Looks for the local player's id in the given guild's aspirant list and ignores
		/// AspirantForGuildId.
		/// </summary>
		public bool IsAspirantForGuild (Guild g)
		{
			if (g == null) {
				return false;
			}
			
			var localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Id;
			return g.AspirantIds.Contains (localPlayerId);
		}
		
		public bool IsGuildMember (string guildId)
		{
			return Guild != null && Guild.Id == guildId;
		}
		
		public bool IsGuildMember ()
		{
			return Guild != null;
		}
		
		/// <summary>
		/// Asks the player's details rather than the stored Guild, so any guild object can be
		/// checked.
		/// </summary>
		public bool IsGuildMember (Guild g)
		{
			PlayerDetails myDetailsInThisGuild = CommonNetworking.Instance.LocalPlayer.Details;
			return myDetailsInThisGuild.IsInGuild (g);
		}
		
		public bool IsGuildOwner ()
		{
			if (Guild == null)
				return false;
			
			var localPlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
			return Guild.OwnerId == localPlayerDetails.Id;
		}
		
		/// <summary>
		/// True only if the player owns the stored guild and that guild's Id matches.
		/// </summary>
		public bool IsGuildOwner (string guildId)
		{
			return IsGuildOwner () && Guild.Id == guildId;
		}
		
		public bool IsGuildOwner (Guild g)
		{
			// Returns false whenever no guild is stored, even if g names the local player as
			// owner.
			if (Guild == null || g == null)
				return false;
			var localPlayerDetails = CommonNetworking.Instance.LocalPlayer.Details;
			return g.OwnerId == localPlayerDetails.Id;
		}
		
		public void CreateGuild (string guildName, string guildDesription, string messageOfTheDay, System.Action<Error, Guild> onDone)
		{
			// Only the name is trimmed; the description and message are sent unchanged.
			if (guildName != null) {
				guildName = guildName.Trim ();
			}
			CommonNetworking.Instance.GameSparksSender.SendCreateGuild (guildName, guildDesription, messageOfTheDay, delegate(Error error, Guild guild) {
				// The reply guild is stored before the error is looked at, so whatever the sender
				// returns replaces or merges into local state.
				SetOrUpdateGuild (guild);
				if (onDone != null) {
					onDone (error, guild);
				}
			});
		}
		
		public void CloseGuild (System.Action onDone)
		{
			// A player who does not own the guild gets the callback at once and no request is
			// sent.
			if (!IsGuildOwner ()) {
				TrySend (onDone);
				return;
			} else {
				CommonNetworking.Instance.GameSparksSender.SendCloseGuild (onDone);
				// Local state is cleared right after sending rather than in the reply, so the
				// guild disappears locally before the server confirms.
				SetOrUpdateGuild (null);
			}
		}
		
		public void LeaveGuild (System.Action onDone)
		{
			// Owners and players outside a guild get the callback at once with no server request.
			if (IsGuildOwner () || !IsGuildMember ()) {
				TrySend (onDone);
				return;
			} else {
				CommonNetworking.Instance.GameSparksSender.SendLeaveGuild (onDone);
				SetOrUpdateGuild (null);
			}
		}
		
		public void JoinGuildRequest (string guildId, System.Action<bool> onDone)
		{
			if (IsGuildOwner () || IsGuildMember ()) {
				// onDone is called directly here, so it must not be null.
				onDone (false);
			} else {
				CommonNetworking.Instance.GameSparksSender.SendJoinGuildRequest (guildId, delegate(bool success) {
					// The aspirant id is recorded even when success is false.
					AspirantForGuildId = guildId;
					onDone (success);
				});
			}
		}

		public void UpdateGuildDetails (System.Action<Guild> onDone = null)
		{
			// When there is no authentication, no request is made; the guild is cleared and the
			// callback receives null.
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None) {
				CommonNetworking.Instance.GameSparksSender.SendGetGuildDetails (guild => {
					SetOrUpdateGuild (guild);
					TrySendWithGuild (onDone);
				});
			} else {
				SetOrUpdateGuild (null);
				TrySendWithGuild (onDone);
			}
		}

		public void AcceptGuildAspirant (string playerId, System.Action<Guild> onDone)
		{
			// A player who does not own the guild gets the current, unchanged Guild back. The same
			// pattern is used for declining and kicking.
			if (IsGuildOwner () == false) {
				TrySendWithGuild (onDone);
				return;
			} else {
				CommonNetworking.Instance.GameSparksSender.SendAcceptGuildAspirant (playerId, (guild) => {
					SetOrUpdateGuild (guild);
					TrySendWithGuild (onDone);
				});
			}
		}
		
		public void DeclineGuildAspirant (string playerId, System.Action<Guild> onDone)
		{
			if (IsGuildOwner () == false) {
				TrySendWithGuild (onDone);
				return;
			} else {
				CommonNetworking.Instance.GameSparksSender.SendDeclineGuildAspirant (playerId, (guild) => {
					SetOrUpdateGuild (guild);
					TrySendWithGuild (onDone);
				});
			}
		}
		
		public void KickGuildMember (string playerId, System.Action<Guild> onDone)
		{
			if (IsGuildOwner () == false) {
				TrySendWithGuild (onDone);
				return;
			} else {
				CommonNetworking.Instance.GameSparksSender.SendKickGuildMember (playerId, (guild) => {
					SetOrUpdateGuild (guild);
					TrySendWithGuild (onDone);
				});
			}
		}
		
		private void OnAspirantshipForGuildIdReceived (string guildId)
		{
			AspirantForGuildId = guildId;
		}

		private void OnGuildClosed ()
		{
			// The guild is cleared locally first. The player details are then refreshed from the
			// server before the ticker overlay is shown.
			SetOrUpdateGuild (null);
			CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer (null);
			
			LString tickerHeadline = new LString ("mainmenu_banner_Guilds");
			LString guildWasClosedMessage = new LString ("guild_got_closed");
			
			MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay (
				tickerHeadline, guildWasClosedMessage, 
				null, false, true);
		}

		private void OnPlayerDetailsChanged ()
		{
			// Any change in the player's details triggers a full guild reload from the server.
			UpdateGuildDetails ();
		}
		
		private void OnPlayerGotKicked (Guild guild)
		{
			SetOrUpdateGuild (null);
			CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer (null);
			
			LString tickerHeadline = new LString ("mainmenu_banner_Guilds");
			// Reads guild.Name, so the listener must pass a non-null guild.
			string playerWasKicked = new LString ("guild_player_was_kicked").Params (guild.Name);
			
			MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay (
				tickerHeadline, playerWasKicked, 
				null, false, true);
		}

		private void SetOrUpdateGuild (Guild guild)
		{
			var oldGuild = Guild;
			var newGuild = guild;

			// The reference is replaced when either side is null. Otherwise the new data is merged
			// into the existing object, so code that holds the old reference sees the new values.
			if (Guild == null || guild == null) {
				Guild = guild;
			} else {
				Guild.UpdateFromGuild (guild);
			}
			
			TrySendGuildUpdated ();
			TrySendGuildUpdatedUnique (oldGuild, newGuild);
		}
		
		private void OnGuildRequestAccepted (Guild details)
		{
			// Unlike the rejection path, acceptance reloads the guild from the server instead of
			// storing the pushed guild.
			UpdateGuildDetails ();
			CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer (null);
			
			LString tickerHeadline = new LString ("mainmenu_banner_Guilds");
			string thisPlayerWasAccepted = new LString ("guild_player_accepted").Params (details.Name);
			
			MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay (
				tickerHeadline, thisPlayerWasAccepted, 
				null, false, true);
		}
		
		private void OnGuildRequestNotAccepted (Guild g)
		{
			SetOrUpdateGuild (null);
			CommonNetworking.Instance.LocalPlayer.UpdateDetailsFromServer (null);
			
			LString tickerHeadline = new LString ("mainmenu_banner_Guilds");
			string thisPlayerWasNotAccepted = new LString ("guild_player_not_accepted").Params (g.Name);
			
			MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay (
				tickerHeadline, thisPlayerWasNotAccepted, 
				null, false, true);
		}
		
		private void TrySendGuildUpdatedUnique (Guild oldGuild, Guild newGuild)
		{
			// Clearing the guild never raises the unique event.
			if (newGuild == null || GuildUpdatedUniqueEvent == null) {
				return;
			}
			
			// The event fires for a first guild or a switch to another guild id. Refreshes of the
			// same guild only raise GuildUpdatedEvent.
			if (oldGuild == null || !newGuild.Id.Equals(oldGuild.Id))
			GuildUpdatedUniqueEvent();
		}
		
		private void TrySendGuildUpdated ()
		{
			if (GuildUpdatedEvent != null) {
				GuildUpdatedEvent ();
			}
		}
		
		/// <summary>
		/// Passes the stored Guild rather than the server reply, so callers see the state after any
		/// merge.
		/// </summary>
		private void TrySendWithGuild (System.Action<Guild> onDone)
		{
			if (onDone != null) {
				onDone (Guild);
			}
		}
		
		private void TrySend (System.Action onDone)
		{
			if (onDone != null) {
				onDone ();
			}
		}
	}
}
