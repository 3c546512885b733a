/*
 * Shows the players of a match as draggable slot entries and relays the user's add, remove and
 * reorder actions as events. UpdateListOfSlots is the main entry point: it caches the lobby data,
 * gives each player a position index, drops stale entries, then creates or updates one entry per
 * player through CreateOrUpdateSlot and seats it in the drop slot at that index. A trailing "add
 * player" slot is appended while the panel is interactable and not full. SetInteractableForOwner
 * replays the cached data, and the sort order is reported back from the players' Index values.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

namespace GameHub.Screens {

    /// <summary>
    /// Entries live in slots and are placed into the scene-assigned dropSlots array, so dropSlots
    /// needs an element for every index a player or the add slot can get.
    /// </summary>
    public class MatchPlayersPanel : MonoBehaviour {

        #region Events

        /// <summary>
        /// Raised when the add button of the empty slot is pressed.
        /// </summary>
        public event Action AddNewPlayerEvent;

        /// <summary>
        /// Raised after the player has already been taken out of AllPlayersList.
        /// </summary>
        public event Action<PlayerDetails> RemovePlayerEvent;

        /// <summary>
        /// Carries player ids built from AllPlayersList after it is sorted by Index.
        /// </summary>
        public event Action<List<string>> SortOrderChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Lobby players followed by invited players, rebuilt on every UpdateListOfSlots call.
        /// </summary>
        public List<PlayerDetails> AllPlayersList { get; private set; }

        /// <summary>
        /// Compared with the player count to decide whether the add slot is shown or removed.
        /// </summary>
        public int MaxPlayers { get; set; }

        #endregion

        #region Interface

        #region MonoBehaviour

        private void Awake()
        {
            // The prefab is a scene template that is cloned for each slot, so it stays hidden
            // itself.
            slotPrefab.gameObject.SetActive( false );

            AllPlayersList = new List<PlayerDetails>();
        }

        #endregion

        public void Show()
        {
            if ( !isShowing )
            {
                isShowing = true;
                gameObject.SetActive( true );
                elementsAnimationController.Show( null );
            }
        }

        /// <summary>
        /// isShowing is cleared only in the animation's completion callback, so a Show issued
        /// before that callback runs is ignored.
        /// </summary>
        public void Hide()
        {
            if ( isShowing || gameObject.activeSelf )
            {
                elementsAnimationController.Hide( () =>
                                                  {
                                                      isShowing = false;
                                                      gameObject.SetActive( false );
                                                  } );
            }
        }

        /// <summary>
        /// Does nothing without a subscriber; otherwise it reorders AllPlayersList in place by
        /// ascending Index before building the id list.
        /// </summary>
        public void OnSortOrderChanged()
        {
            if ( SortOrderChanged != null )
            {
                AllPlayersList.Sort( ( a, b ) => a.Index.CompareTo( b.Index ) );
                var sortedIds = PlayerDetails.GetIdList( AllPlayersList );
                SortOrderChanged(sortedIds);
            }
        }

        /// <summary>
        /// Players missing from the sorted ids are numbered after it in visiting order, e.g. sorted
        /// ["a","b"] and players a, c, d give a=0, c=2, d=3.
        /// </summary>
        private void SetPlayerIndex(PlayerDetails p, List<string> sortedPlayerIds)
        {
            p.Index = sortedPlayerIds.IndexOf(p.Id);

            if ( p.Index < 0 )
                p.Index = nextUnsortedIndex++;
        }

        /// <summary>
        /// Needs an earlier UpdateListOfSlots call, because the cached lists and host id start out
        /// null.
        /// </summary>
        public void SetInteractableForOwner(bool isOwner)
        {
            isPanelInteractable = isOwner;
            UpdateListOfSlots(sortedPlayerIds, playersInLobby, hostId, invitedPlayers, readyPlayerIds);
        }

        public void UpdateListOfSlots( List<string> sorted, List<PlayerDetails> inLobby, string host,
                                       List<PlayerDetails> invited = null, List<string> ready = null )
        {
            sortedPlayerIds = sorted;
            playersInLobby = inLobby;
            invitedPlayers = invited;
            readyPlayerIds = ready;
            hostId = host;
            // Restarting at the sorted count keeps unsorted players from taking an index a sorted
            // player already has.
            nextUnsortedIndex = sortedPlayerIds.Count;

            foreach ( var p in playersInLobby )
            {
                SetPlayerIndex(p, sortedPlayerIds);
            }
            if (invited != null)
            {
                foreach ( var p in invited )
                {
                    SetPlayerIndex(p, sortedPlayerIds);
                }
            }

            // Entries whose player is no longer in the sorted ids are removed; if that player is
            // still in the lobby, it gets a fresh entry below.
            var entriesToDestroy = new List<MatchPlayerEntry>();
            foreach ( var entry in slots )
            {
                if ( entry.DataObject != null && !sortedPlayerIds.Contains( entry.DataObject.Id ) )
                    entriesToDestroy.Add( entry );
            }

            AllPlayersList = new List<PlayerDetails>( playersInLobby );
            if ( invited != null )
                AllPlayersList.AddRange( invited );

            // The empty add-player slot is reused while it is still wanted and removed when the
            // panel is full or the local player may not edit.
            var empty = slots.Find( p => p.DataObject == null );
            if ( empty != null )
            {
                if ( MaxPlayers == AllPlayersList.Count || !isPanelInteractable )
                    entriesToDestroy.Add( empty );
            }

            foreach ( var entry in entriesToDestroy )
            {
                entry.DestroyEntry();
                slots.Remove( entry );
            }

            for ( var i = 0; i < AllPlayersList.Count; i++ )
            {
                var p = AllPlayersList[i];
                // Checks run in order host, AI, invited, ready, so a host who is also in the ready
                // list still shows as host.
                var state = SlotState.not_ready;

                if ( p.Id == hostId )
                {
                    state = SlotState.host;
                }
                else if ( p.IsAiPlayer() )
                {
                    state = SlotState.ai;
                }
                else if ( invited != null && invited.Find( inv => inv.Id == p.Id ) != null )
                {
                    state = SlotState.invited;
                }
                else if ( ready != null && ready.Contains( p.Id ) )
                {
                    state = SlotState.ready;
                }

                CreateOrUpdateSlot( p, p.Index, state );
            }

            if ( isPanelInteractable && AllPlayersList.Count < MaxPlayers)
                CreateOrUpdateSlot( null, AllPlayersList.Count, SlotState.add_player );
        }

        /// <summary>
        /// A player's entry is matched by id and a null player matches the empty slot, so each
        /// player keeps one entry across updates; new entries are cloned from the prefab and wired
        /// to the add and remove handlers.
        /// </summary>
        public virtual MatchPlayerEntry CreateOrUpdateSlot(PlayerDetails p, int idx, SlotState state)
        {
            MatchPlayerEntry entry;

            if ( p != null )
            {
                entry = slots.Find( s => s.DataObject != null && s.DataObject.Id == p.Id );
            }
            else
            {
                entry = slots.Find( s => s.DataObject == null );
            }

            if ( entry == null )
            {
                entry = Instantiate( slotPrefab );
                entry.gameObject.SetActive( true );
                entry.AddButtonContextEvent += OnAddPlayer;
                entry.CancelButtonContextEvent += OnRemovePlayer;
                slots.Add( entry );
            }

            entry.UpdateEntry(p);
            entry.SetState(state);
            entry.IsLocalPlayerOwner(isPanelInteractable);
            dropSlots[idx].Setup(entry);
            dropSlots[idx].SetParent();

            return entry;
        }

        /// <summary>
        /// Unhooks and destroys every entry; AllPlayersList and the cached lobby data are left as
        /// they are.
        /// </summary>
        public void ClearList()
        {
            foreach ( var p in slots )
            {
                p.AddButtonContextEvent -= OnAddPlayer;
                p.CancelButtonContextEvent -= OnRemovePlayer;
                Destroy( p.gameObject );
            }

            slots.Clear();
        }

        private void OnAddPlayer( PlayerDetails p )
        {
            TrySend( AddNewPlayerEvent );
        }

        private void OnRemovePlayer( PlayerDetails p )
        {
            AllPlayersList.Remove( p );
            TrySend( RemovePlayerEvent, p );
        }

        #endregion


        private void TrySend( Action action )
        {
            if ( action != null )
                action();
        }

        private void TrySend( Action<PlayerDetails> action, PlayerDetails p )
        {
            if ( action != null )
                action( p );
        }

        protected List<MatchPlayerEntry> slots = new List<MatchPlayerEntry>();
        protected bool isPanelInteractable = true;

        [SerializeField]
        private DropSlot[] dropSlots;

        [SerializeField]
        private MatchPlayerEntry slotPrefab;

        [SerializeField]
        private ScreenElementsAnimationController elementsAnimationController;

        private string hostId;
        private int nextUnsortedIndex;
        
        private bool isShowing;
        private List<PlayerDetails> playersInLobby;
        private List<string> sortedPlayerIds;
        private List<PlayerDetails> invitedPlayers;
        private List<string> readyPlayerIds;
    }
}
