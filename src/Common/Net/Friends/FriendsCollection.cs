/*
 * Keeps a local list of friends and pending friendship requests for the logged-in player and keeps
 * it in step with the server through the GameSparks sender and listener on CommonNetworking.
 * Listeners are subscribed once authentication is present and removed, with the list emptied, just
 * before logout. Every full list the server sends goes through OnFriendsAndRequestsLoaded, which
 * drops local entries missing from it, merges known ones in place and adds new ones. Local accept,
 * request and cancel calls change state at once and let the server's reply settle the list
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Net.Friends
{
	public class FriendsCollection : UnityGameBase.GameComponent<GameRoot>
	{
		public event Action FriendsListChangedEvent;

		public event Action<PlayerDetails> NewFriendOrFriendshipRequest;

		public event Action FriendsListInitiallyLoadedEvent;

		public event Action OnUpdatedFriendsDetails;

		private bool disableEventsForMassAddingFriends {
			get;
			set;
		}

		private List<PlayerDetails> friends = new List<PlayerDetails> ();

		public List<PlayerDetails> Friends {
			get {
				return friends;
			}
		}

		/// <summary>
		/// Covers a login that finished before this component started; later logins reach the same
		/// handler through AuthenticationChanged.
		/// </summary>
		private void Start ()
		{
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None) {
				OnAuthenticatedEvent ();
			}
			CommonNetworking.Instance.Authentication.OnBeforeLogout += OnBeforeLogout;
			CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticatedEvent;
		}

		/// <summary>
		/// Leaves the list empty for the next login; no change event fires here.
		/// </summary>
		private void OnBeforeLogout ()
		{
			CommonNetworking.Instance.GameSparksListener.FriendshipRequestEvent -= OnFriendshipRequested;
			CommonNetworking.Instance.GameSparksListener.FriendshipRequestDeclinedEvent -= OnFriendshipRequestDeclined;
			CommonNetworking.Instance.GameSparksListener.FriendshipRequestAcceptedEvent -= OnFriendshipRequestAccepted;
			CommonNetworking.Instance.GameSparksSender.OnFriendListLoaded -= FriendListWasUpdated;
			Friends.Clear ();
		}

		/// <summary>
		/// Subscribes only while some authentication type is set, then asks the server for the full
		/// list.
		/// </summary>
		private void OnAuthenticatedEvent ()
		{
			if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None) {
				CommonNetworking.Instance.GameSparksListener.FriendshipRequestEvent += OnFriendshipRequested;
				CommonNetworking.Instance.GameSparksListener.FriendshipRequestDeclinedEvent += OnFriendshipRequestDeclined;
				CommonNetworking.Instance.GameSparksListener.FriendshipRequestAcceptedEvent += OnFriendshipRequestAccepted;
				CommonNetworking.Instance.GameSparksSender.OnFriendListLoaded += FriendListWasUpdated;
				InitiallyLoadFriendsFromServer ();
			}
		}

		public bool IsFriendId (string id)
		{
			return GetFriendWithId (id) != null;
		}

		public PlayerDetails GetFriendWithId (string id)
		{
			PlayerDetails retVal = Friends.Find (f => f.Id == id);
			return retVal;
		}

		/// <summary>
		/// Copies the stored friendship state onto a details object from elsewhere, matched by Id;
		/// unknown ids keep their own state.
		/// </summary>
		public void UpdatePlayerFriendshipState (PlayerDetails details)
		{
			var existing = Friends.Find (p => p.Id == details.Id);
			if (existing != null) {
				details.Friendship = existing.Friendship;
			}
		}

		public List<PlayerDetails> GetFriendsWithState (FriendshipState state)
		{
			return Friends.FindAll (f => f.Friendship == state);
		}

		/// <summary>
		/// Matching ignores case, so "ann" finds "Joanne". Null or empty input gives an empty list,
		/// not every friend.
		/// </summary>
		public List<PlayerDetails> GetFriendsNameContains (string displayName)
		{
			if (String.IsNullOrEmpty (displayName)) {
				return new List<PlayerDetails> ();
			}
			string lowerName = displayName.ToLower ();
			return Friends.FindAll (f => f.Name.ToLower ().Contains (lowerName));
		}

		/// <summary>
		/// Known ids are merged into the stored instance, which is returned, and fire no event.
		/// Unknown ids are added only when their state is a real relationship, not ME, UNKNOWN or
		/// NONE.
		/// </summary>
		private PlayerDetails AddOrUpdateFriend (PlayerDetails playerDetails)
		{
			playerDetails = UpdateIfIsExistingFriend (playerDetails);
			if (Friends.Find (f => playerDetails.Id == f.Id) == null && playerDetails.Friendship != FriendshipState.ME
				&& playerDetails.Friendship != FriendshipState.UNKNOWN && playerDetails.Friendship != FriendshipState.NONE) {
				Friends.Add (playerDetails);
				FireFriendsListChangedEvent ();
			}
			return playerDetails;
		}

		private PlayerDetails UpdateIfIsExistingFriend (PlayerDetails details)
		{
			var existingFriend = Friends.Find (f => details.Id == f.Id);
			if (existingFriend != null) {
				existingFriend.UpdateWithPlayerDetails (details);
				return existingFriend;
			}
			return details;
		}

		/// <summary>
		/// The reply arrives through OnFriendListLoaded, which OnAuthenticatedEvent wired to
		/// FriendListWasUpdated.
		/// </summary>
		public void UpdateFriendsDetails ()
		{
			CommonNetworking.Instance.GameSparksSender.SendGetFriendsAndRequestsList ();
		}

		private void FriendListWasUpdated (List<PlayerDetails> playerDetails)
		{
			OnFriendsAndRequestsLoaded (playerDetails);
			if (OnUpdatedFriendsDetails != null) {
				OnUpdatedFriendsDetails ();
			}
		}

		/// <summary>
		/// The event fires before the request goes out, so listeners see the list as it was, empty
		/// after a logout.
		/// </summary>
		private void InitiallyLoadFriendsFromServer ()
		{
			if (FriendsListInitiallyLoadedEvent != null) {
				FriendsListInitiallyLoadedEvent ();
			}
			UpdateFriendsDetails ();
		}

		/// <summary>
		/// State flips locally at once; the server's reply list then reconciles the whole
		/// collection.
		/// </summary>
		public void AcceptFriendshipRequest (PlayerDetails friend)
		{
			CommonNetworking.Instance.GameSparksSender.SendAcceptFriendshipRequest (friend.Id, OnFriendsAndRequestsLoaded);
			friend.Friendship = FriendshipState.FRIENDS;
		}

		/// <summary>
		/// The entry is added locally at once; onDone runs only after the server's list has been
		/// reconciled.
		/// </summary>
		public void RequestFriendship (PlayerDetails friend, Action onDone = null)
		{
			CommonNetworking.Instance.GameSparksSender.SendRequestFriendship (friend.Id, delegate(List<PlayerDetails> list) {
				OnFriendsAndRequestsLoaded (list);
				if (onDone != null) {
					onDone ();
				}
			});
			friend.Friendship = FriendshipState.I_REQUESTED_FRIENDSHIP_FROM;
			Friends.Add (friend);
		}

		/// <summary>
		/// Local removal fires no event; the server callback fires one after reconciling.
		/// </summary>
		public void CancelFriendshipOrRequest (PlayerDetails friend)
		{
			CommonNetworking.Instance.GameSparksSender.SendDeclineFriendshipRequest (friend.Id, OnFriendsAndRequestsLoaded);
			friend.Friendship = FriendshipState.NONE;
			Friends.RemoveAll (f => f.Id == friend.Id);
		}

		private void OnFriendshipRequestAccepted (PlayerDetails playerDetails)
		{
			AddOrUpdateFriend (playerDetails);
			if (NewFriendOrFriendshipRequest != null) {
				NewFriendOrFriendshipRequest (playerDetails);
			}
		}

		/// <summary>
		/// The change event fires even when no entry had that Id.
		/// </summary>
		private void OnFriendshipRequestDeclined (PlayerDetails playerDetails)
		{
			var existingFriend = Friends.Find (f => playerDetails.Id == f.Id);
			if (existingFriend != null) {
				existingFriend.Friendship = FriendshipState.NONE;
				Friends.Remove (existingFriend);
			}
			FireFriendsListChangedEvent ();
		}

		private void OnFriendshipRequested (PlayerDetails playerDetails)
		{
			AddOrUpdateFriend (playerDetails);
			if (NewFriendOrFriendshipRequest != null) {
				NewFriendOrFriendshipRequest (playerDetails);
			}
		}

		/// <summary>
		/// Reconciles with a full server list. Example: local A, B and reply B, C leave B merged
		/// and C added (if its state qualifies), A removed, with one event at the end. Removals are
		/// collected first because removing inside the foreach over friends would throw.
		/// </summary>
		private void OnFriendsAndRequestsLoaded (List<PlayerDetails> newFriends)
		{
			// Silences the per-entry events from AddOrUpdateFriend; it must be cleared before the
			// final fire or that event is lost too.
			disableEventsForMassAddingFriends = true;

			//Remove old PlyaerDetails
			List<PlayerDetails> toRemove = new List<PlayerDetails> ();
			foreach (PlayerDetails p in friends) {
				PlayerDetails existing = p;
				var player = newFriends.Find (x => x.Id == existing.Id);
				if (player == null) {
					toRemove.Add (p);
				}
			}
			foreach (PlayerDetails p in toRemove) {
				friends.Remove (p);
			}

			//Update or add new PlayerDetails
			foreach (PlayerDetails p in newFriends) {
				AddOrUpdateFriend (p);
			}
			disableEventsForMassAddingFriends = false;
			FireFriendsListChangedEvent ();
		}

		private void FireFriendsListChangedEvent ()
		{
			if (!disableEventsForMassAddingFriends && FriendsListChangedEvent != null) {
				FriendsListChangedEvent ();
			}
		}
	}
}
